internal sealed class RepeatNode : WrapperNode
{
    private int count;
    
    private string suffix;
    
    public int Count
    {
        get
        {
            int e;
            e = this.count;
            return e;
        }
    }
    
    public override NodeKind Kind
    {
        get
        {
            NodeKind e;
            e = NodeKind.Repeated;
            return e;
        }
    }
    
    public override bool IsRepeated
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
    
    public RepeatNode(TypeNode inner, int count) : base(inner)
    {
        this.count = count;
    }
    
    public override string Text
    {
        get
        {
            string e;
            e = base.Text + this.BuildSuffix();
            return e;
        }
    }
    
    private string BuildSuffix()
    {
        if (this.suffix == null)
        {
            System.Text.StringBuilder builder;
            builder = new System.Text.StringBuilder();
            builder.Append("|");
            for (int index = 0; index < this.count; index++)
            {
                bool notLast = index < this.count - 1;
                if (notLast)
                {
                    builder.Append(".");
                }
            }
            builder.Append("|");
            this.suffix = builder.ToString();
        }
        string result;
        result = this.suffix;
        return result;
    }
}
