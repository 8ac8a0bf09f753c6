/*
 * Lets a wizard page return the view it was opened from.
 */
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    internal interface IWizardView
    {
        IWizardView GetParentView();

    }
}
