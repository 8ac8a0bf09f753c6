using System;

internal sealed class ArrayNode : WrapperNode
{
    public ArrayNode(TypeNode inner) : base(inner)
    {
    }
    
    public override NodeKind Kind
    {
        get
        {
            NodeKind e;
            e = NodeKind.Array;
            return e;
        }
    }
    
    public override bool IsArray
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
    
    public override string Text
    {
        get
        {
            string e;
            e = base.Text + "~";
            return e;
        }
    }
}
