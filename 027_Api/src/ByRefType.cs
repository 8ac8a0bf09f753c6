/// <summary>declaration of by-reference type</summary> 
internal sealed class ByRefType : WrapperType {
    /// <summary>constructor</summary> 
    public ByRefType(TypeDescriptor type) : base(type) {
    }


    /// <summary>Gets the metadata kind</summary> 
    public override int Kind {
        get {
            int result = 3;
            return result;
        }
    }


    /// <summary>Gets a value indicating whether the type is passed by reference</summary> 
    public override bool IsByRef {
        get {
            return true;
        }
    }


    /// <summary>Gets the runtime name</summary> 
    public override string Name {
        get {
            return base.Name + "*";
        }
    }
}
