internal class NamePart
{
    private string text;
    
    public string Text
    {
        get
        {
            string e;
            e = this.text;
            return e;
        }
    }
    
    public NamePart(string text)
    {
        this.text = text;
    }
}
