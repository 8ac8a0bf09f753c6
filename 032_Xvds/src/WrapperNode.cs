using System.Diagnostics;

internal abstract class WrapperNode : TypeNode
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TypeNode inner;
    
    public TypeNode Inner
    {
        get
        {
            return this.inner;
        }
        set
        {
            this.inner = value;
        }
    }
    
    public override string Text
    {
        get
        {
            string e;
            e = this.Inner?.Text;
            return e;
        }
    }
    
    public override bool IsCompound
    {
        get
        {
            bool e;
            e = true;
            return e;
        }
    }
    
    public override string DisplayName
    {
        get
        {
            string e;
            if (this.Part == null)
            {
                e = this.Text;
            }
            else
            {
                e = this.Text + " : " + this.Part.Text;
            }
            return e;
        }
    }
    
    public override NamePart Part
    {
        get
        {
            NamePart e;
            e = this.Inner?.Part;
            return e;
        }
        set
        {
            this.Inner.Part = value;
        }
    }
    
    internal WrapperNode(TypeNode inner)
    {
        this.Inner = inner;
    }
}
