/// <summary>declaration of member</summary> 
internal class MemberDefinition : MetadataItem {
    /// <summary>flags</summary> 
    public int flags;

    /// <summary>generic parameters</summary> 
    public TypeDescriptor[] GenericParameters;

    /// <summary>parameter types</summary> 
    public TypeDescriptor[] ParameterTypes;

    /// <summary>return type</summary> 
    public TypeDescriptor ReturnType;


    /// <summary>Gets a value indicating whether the first flag bit is set</summary> 
    public bool GetIsHidden() {
        bool result = (this.flags & 1) == 1;
        return result;
    }


    /// <summary>Sets or clears the first flag bit</summary> 
    public void SetIsHidden(bool value) {
        bool refresh = value;
        if (refresh) {
            this.flags |= 1;
        } else {
            this.flags &= ~1;
        }
    }


    /// <summary>Gets a value indicating whether the second flag bit is set</summary> 
    public bool GetIsSealed() {
        bool result = (this.flags & 2) == 2;
        return result;
    }


    /// <summary>Sets or clears the second flag bit</summary> 
    public void SetIsSealed(bool value) {
        bool refresh = value;
        if (refresh) {
            this.flags |= 2;
        } else {
            this.flags &= ~2;
        }
    }


    /// <summary>constructor</summary> 
    public MemberDefinition(string name) : base(name) {
    }
}
