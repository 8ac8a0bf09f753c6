/// <summary>declaration of generic type</summary> 
internal sealed class GenericType : WrapperType {
    private string argumentSuffix = null;

    public TypeDescriptor[] TypeArguments;


    /// <summary>Gets the metadata kind</summary> 
    public override int Kind {
        get {
            return 2;
        }
    }


    /// <summary>Gets a value indicating whether the type is generic</summary> 
    public override bool IsGeneric {
        get {
            return true;
        }
    }


    /// <summary>Gets a value indicating if the type has type arguments</summary> 
    public bool HasTypeArguments() {
        bool result = ((this.TypeArguments is object) && (this.TypeArguments.Length > 0));
        return result;
    }


    /// <summary>constructor</summary> 
    public GenericType(TypeDescriptor elementType) : base(elementType) {
    }


    /// <summary>Gets the runtime name</summary> 
    public override string Name {
        get {
            return base.Name + this.GetArgumentSuffix();
        }
    }


    /// <summary>Gets the runtime arguments</summary> 
    private string GetArgumentSuffix() {
        if ((this.argumentSuffix == null)) {
            this.argumentSuffix = (this.HasTypeArguments() ? base.BuildArgumentList(this.TypeArguments) : "");
        }
        string result = this.argumentSuffix;
        return result;
    }
}
