namespace Dorvodor.Hds.Shell.Helper
{
    /// <summary>
    /// Messenger tokens of the diagram windows: a window sends false on its token when it closes.
    /// </summary>
    public static partial class Constants
    {
        public const string DiagramAddOrRemove = "DiagramAddOrRemove";

        public const string FaultLocatorAddOrRemove = "FaultLocatorAddOrRemove";
    }
}
