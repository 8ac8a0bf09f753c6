namespace Dorvodor.Registration.Gui.Forms
{
    internal class SplashScreenDeactivation : SplashScreen
    {
        private System.ComponentModel.IContainer components;
    }
}
