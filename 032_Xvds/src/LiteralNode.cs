using System.Diagnostics;

internal class LiteralNode : TypeNode
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private object payload;
    
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int offset;
    
    public object Payload
    {
        get
        {
            return this.payload;
        }
        set
        {
            this.payload = value;
        }
    }
    
    public int Offset
    {
        get
        {
            return this.offset;
        }
        set
        {
            this.offset = value;
        }
    }
    
    public override NodeKind Kind
    {
        get
        {
            NodeKind e;
            e = NodeKind.Literal;
            return e;
        }
    }
    
    public override bool IsLiteral
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
    
    public LiteralNode(string text) : base(text)
    {
    }
}
