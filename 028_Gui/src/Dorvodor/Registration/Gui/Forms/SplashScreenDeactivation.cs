/*
 * A splash screen with no view that shows "Deactivating the licence...".
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class SplashScreenDeactivation : SplashScreen
    {
        private System.ComponentModel.IContainer components;

        public SplashScreenDeactivation() : base(null, "Deactivating the licence...")
        {
        }
    }
}
