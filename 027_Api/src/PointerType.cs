/// <summary>declaration of pointer</summary> 
internal sealed class PointerType : WrapperType {
    /// <summary>Gets the metadata kind</summary> 
    public override int Kind {
        get {
            int result = 5;
            return result;
        }
    }


    /// <summary>Gets a value indicating whether the type is a pointer</summary> 
    public override bool IsPointer {
        get {
            return true;
        }
    }


    /// <summary>constructor</summary> 
    public PointerType(TypeDescriptor type) : base(type) {
    }


    /// <summary>Gets the runtime name</summary> 
    public override string Name {
        get {
            return base.Name + "!";
        }
    }
}
