/// <summary>scope name</summary> 
internal sealed class ScopeName {
    private string name;


    /// <summary>scope name</summary> 
    public string GetName() {
        string result = this.name;
        return result;
    }


    /// <summary>constructor</summary> 
    public ScopeName(string name) : base() {
        this.name = name;
    }
}
