using System.Text;

/// <summary>declaration of array</summary> 
internal sealed class ArrayType : WrapperType {
    /// <summary>array rank</summary> 
    private int rank;

    private string rankSuffix = null;


    /// <summary>Gets the array rank</summary> 
    public int GetRank() {
        int result = this.rank;
        return result;
    }


    /// <summary>Gets the metadata kind</summary> 
    public override int Kind {
        get {
            return 4;
        }
    }


    /// <summary>Gets a value indicating whether the type is an array</summary> 
    public override bool IsArray {
        get {
            return true;
        }
    }


    /// <summary>constructor</summary> 
    public ArrayType(TypeDescriptor elementType, int rank) : base(elementType) {
        this.rank = rank;
    }


    /// <summary>Gets the runtime name</summary> 
    public override string Name {
        get {
            return base.Name + this.GetRankSuffix();
        }
    }


    /// <summary>Builds the rank suffix of the array name</summary> 
    private string GetRankSuffix() {
        if ((this.rankSuffix == null)) {
            StringBuilder builder = new StringBuilder();
            builder.Append(StringDecryptor.DecryptString("", 59035));
            for (int index = 0; index < this.rank; index += 1) {
                if ((index < this.rank - 1)) {
                    builder.Append(", ");
                }
            }
            builder.Append(":");
            this.rankSuffix = builder.ToString();
        }
        return this.rankSuffix;
    }
}
