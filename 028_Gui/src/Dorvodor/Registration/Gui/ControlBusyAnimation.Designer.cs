using System.ComponentModel;
using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    internal partial class ControlBusyAnimation : Control
    {
        private IContainer components;
        private System.Windows.Forms.Timer _timer;
        private ImageList _imageList;
    }
}
