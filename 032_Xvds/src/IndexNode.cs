using System;
using System.Diagnostics;

internal class IndexNode : TypeNode
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int index;
    
    public int Index
    {
        get
        {
            return this.index;
        }
        set
        {
            this.index = value;
        }
    }
    
    public IndexNode(int index)
    {
        this.Index = index;
    }
    
    public override bool IsIndexed
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
}
