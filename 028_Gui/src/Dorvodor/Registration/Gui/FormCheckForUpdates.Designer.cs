using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormCheckForUpdates
    {
        private UpdateResultCode _result;
    }
}
