using System.Text;

/// <summary>base declaration</summary> 
internal class TypeDescriptor : MetadataItem {
    /// <summary>scope</summary> 
    private ScopeName scope;

    private string fullName = null;

    /// <summary>generic arguments</summary> 
    public TypeDescriptor[] GenericArguments;


    /// <summary>Gets the metadata kind</summary> 
    public virtual int Kind {
        get {
            int result = 0;
            return result;
        }
    }


    /// <summary>Gets a value indicating if the type has generic arguments</summary> 
    public bool HasGenericArguments() {
        bool result = ((this.GenericArguments is object) && (this.GenericArguments.Length > 0));
        return result;
    }


    /// <summary>Gets a value indicating whether the type is composite</summary> 
    public virtual bool IsComposite {
        get {
            return false;
        }
    }


    /// <summary>Gets a value indicating whether the type is an array</summary> 
    public virtual bool IsArray {
        get {
            return false;
        }
    }


    /// <summary>Gets a value indicating whether the type is generic</summary> 
    public virtual bool IsGeneric {
        get {
            return false;
        }
    }


    /// <summary>Gets a value indicating whether the type is a pointer</summary> 
    public virtual bool IsPointer {
        get {
            return false;
        }
    }


    /// <summary>Gets a value indicating whether the type is a generic parameter</summary> 
    public virtual bool IsGenericParameter {
        get {
            return false;
        }
    }


    /// <summary>Gets a value indicating whether the type is passed by reference</summary> 
    public virtual bool IsByRef {
        get {
            return false;
        }
    }


    /// <summary>Gets a value indicating whether the type is an index reference</summary> 
    public virtual bool IsIndexReference {
        get {
            return false;
        }
    }


    /// <summary>Gets the scope of the type</summary> 
    public virtual ScopeName Scope {
        get {
            ScopeName result = this.scope;
            return result;
        }


        set {
            this.scope = value;
        }
    }


    /// <summary>Gets the runtime name</summary> 
    public override string Name {
        get {
            string result = base.Name;
            return result;
        }
    }


    /// <summary>Gets the runtime name including the scope</summary> 
    public virtual string FullName {
        get {
            if ((this.fullName == null)) {
                if (this.Scope != null) {
                    this.fullName = base.Name + "@" + this.Scope.GetName();
                } else {
                    this.fullName = base.Name;
                }
            }
            string result = this.fullName;
            return result;
        }
    }


    public TypeDescriptor() : base() {
    }


    public TypeDescriptor(string name) : base(name) {
    }


    /// <summary>Gets the runtime name for type arguments</summary> 
    protected string BuildArgumentList(TypeDescriptor[] types) {
        var builder = new StringBuilder();
        builder.Append(StringDecryptor.DecryptString("", 62150));
        for (var index = 0; index < types.Length; index += 1) {
            if (index > 0) {
                builder.Append(", ");
            }
            builder.Append(StringDecryptor.DecryptString("", 62150));
            TypeDescriptor typeReference = types[index];
            if ((typeReference is object)) {
                builder.Append(typeReference.FullName);
            }
            builder.Append(":");
        }
        builder.Append(":");
        var result = builder.ToString();
        return result;
    }
}
