using System.Diagnostics;

/// <summary>describes a type built on an element type</summary> 
internal abstract class WrapperType : TypeDescriptor {
    /// <summary>element of the declaration</summary> 
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TypeDescriptor element;

    /// <summary>element of the declaration</summary> 
    public TypeDescriptor GetElement() {
        return this.element;
    }

    /// <summary>element of the declaration</summary> 
    public void SetElement(TypeDescriptor value) {
        this.element = value;
    }

    /// <summary>Gets the runtime name</summary> 
    public override string Name {
        get {
            string result = this.GetElement()?.Name;
            return result;
        }
    }


    /// <summary>Gets a value indicating whether the type is composite</summary> 
    public override bool IsComposite {
        get {
            return true;
        }
    }


    /// <summary>Gets the runtime name including the scope</summary> 
    public override string FullName {
        get {
            return ((this.Scope == null) ? this.Name : (this.Name + "@" + this.Scope.GetName()));
        }
    }


    /// <summary>Gets the scope of the element</summary> 
    public override ScopeName Scope {
        get {
            ScopeName result = this.GetElement()?.Scope;
            return result;
        }


        set {
            this.GetElement().Scope = value;
        }
    }


    /// <summary>constructor</summary> 
    internal WrapperType(TypeDescriptor target) {
        this.SetElement(target);
    }
}
