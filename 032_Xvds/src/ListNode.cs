internal sealed class ListNode : WrapperNode
{
    private string childrenText;
    
    public TypeNode[] Children;
    
    public override NodeKind Kind
    {
        get
        {
            NodeKind e;
            e = NodeKind.List;
            return e;
        }
    }
    
    public override bool IsList
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
    
    public bool HasChildren2
    {
        get
        {
            bool e;
            e = this.Children != null && this.Children.Length != 0;
            return e;
        }
    }
    
    public ListNode(TypeNode inner) : base(inner)
    {
    }
    
    public override string Text
    {
        get
        {
            string e;
            e = base.Text + this.BuildChildrenText();
            return e;
        }
    }
    
    private string BuildChildrenText()
    {
        if (this.childrenText == null)
        {
            if (this.HasChildren2)
            {
                this.childrenText = this.JoinChildren(this.Children);
            }
            else
            {
                this.childrenText = "";
            }
        }
        string result;
        result = this.childrenText;
        return result;
    }
}
