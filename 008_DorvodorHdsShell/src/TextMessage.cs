/*
 * An MVVM Light message that carries a single text, which receivers can read but only the class
 * itself can set.
 */
using GalaSoft.MvvmLight.Messaging;

internal class TextMessage : MessageBase
{
    #region Fields

    private string text;

    #endregion Fields

    #region Properties

    public string Text
    {
        get { return text; }
        private set { text = value; }
    }

    #endregion Properties
}
