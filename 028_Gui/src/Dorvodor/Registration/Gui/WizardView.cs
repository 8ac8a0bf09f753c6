/*
 * Base wizard page that can keep a parent view. It also holds a Win32 SetForegroundWindow import
 * and an exception type for parents that cannot show dialogs.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Dorvodor.Registration.Gui
{
    /// <summary>
    /// Base form class for shared form properties.
    /// </summary>
    internal partial class WizardView : Form, IWizardView
    {
        /// <summary>
        /// This stays null when the parameterless constructor is used.
        /// </summary>
        protected readonly IWizardView _parent;
        protected PictureBox _logoPictureBox;

        public WizardView()
        {
        }

        public WizardView(IWizardView parent)
        {
            _parent = parent;
        }

        public IWizardView GetParentView() => _parent;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The message is fixed, whatever the cause.
        /// </summary>
        public class InvalidDialogResultException : Exception
        {
            public override string Message
            {
                get
                {
                    return "Parent form supplied does not support show dialog";
                }
            }
        }
    }
}
