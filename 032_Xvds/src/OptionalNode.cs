internal sealed class OptionalNode : WrapperNode
{
    public override NodeKind Kind
    {
        get
        {
            NodeKind e;
            e = NodeKind.Optional;
            return e;
        }
    }
    
    public override bool IsOptional
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
    
    public OptionalNode(TypeNode inner) : base(inner)
    {
    }
    
    public override string Text
    {
        get
        {
            string e;
            e = base.Text + "!";
            return e;
        }
    }
}
