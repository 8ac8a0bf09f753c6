using System.Text;

internal class TypeNode : FieldEntry
{
    private NamePart part;
    
    private string displayName;
    
    public TypeNode[] children;
    
    public virtual NodeKind Kind
    {
        get
        {
            NodeKind e;
            e = NodeKind.Simple;
            return e;
        }
    }
    
    public bool HasChildren
    {
        get
        {
            bool e;
            e = this.children != null && this.children.Length != 0;
            return e;
        }
    }
    
    public virtual bool IsCompound
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual bool IsRepeated
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual bool IsList
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual bool IsOptional
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual bool IsLiteral
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual bool IsArray
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual bool IsIndexed
    {
        get
        {
            bool e;
            e = false;
            return e;
        }
    }
    
    public virtual NamePart Part
    {
        get
        {
            NamePart e;
            e = this.part;
            return e;
        }
        set
        {
            this.part = value;
        }
    }
    
    public override string Text
    {
        get
        {
            string e;
            e = base.Text;
            return e;
        }
    }
    
    public virtual string DisplayName
    {
        get
        {
            string e;
            if (this.displayName == null)
            {
                if (this.Part == null)
                {
                    this.displayName = base.Text;
                }
                else
                {
                    this.displayName = base.Text + " : " + this.Part.Text;
                }
            }
            e = this.displayName;
            return e;
        }
    }
    
    public TypeNode()
    {
    }
    
    public TypeNode(string text) : base(text)
    {
    }
    
    protected string JoinChildren(TypeNode[] nodes)
    {
        System.Text.StringBuilder builder;
        builder = new System.Text.StringBuilder();
        builder.Append(" ");
        for (int index = 0; index < nodes.Length; index++)
        {
            TypeNode node;
            node = nodes[index];
            bool notFirst = index > 0;
            if (notFirst)
            {
                builder.Append(". ");
            }
            builder.Append(" ");
            bool hasNode = node != null;
            if (hasNode)
            {
                builder.Append(node.DisplayName);
            }
            builder.Append(" ");
        }
        builder.Append(" ");
        return builder.ToString();
    }
}
