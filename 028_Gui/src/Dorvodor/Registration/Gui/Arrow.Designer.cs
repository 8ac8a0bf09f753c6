namespace Dorvodor.Registration.Gui
{
    partial class Arrow
    {
    }
}
