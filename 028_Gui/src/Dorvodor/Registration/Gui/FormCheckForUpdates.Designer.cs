using System.Windows.Forms;
using Dorvodor.Registration.API;

namespace Dorvodor.Registration.Gui
{
    partial class FormCheckForUpdates
    {
        private UpdateResult.UpdateResultCode _result;
    }
}
