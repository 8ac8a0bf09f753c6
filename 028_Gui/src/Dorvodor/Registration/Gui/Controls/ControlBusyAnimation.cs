/*
 * A Windows Forms control that holds a circle counter, a volatile draw order and a timer used for
 * drawing.
 */
namespace Dorvodor.Registration.Gui.Controls
{
    internal class ControlBusyAnimation : System.Windows.Forms.Control
    {
        private int _circleCounter;
        private volatile int _drawOrder;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerDraw;
    }
}
