internal class SignatureInfo
{
    public ClauseFlag descriptor;
    
    public int offset;
    
    public int width;
    
    public int height;
    
    public int limit;
    
    public TypeNode root;
    
    public int depth;
    
    public SignatureInfo()
    {
    }
}
