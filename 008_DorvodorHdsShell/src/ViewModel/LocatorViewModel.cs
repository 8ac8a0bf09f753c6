/*
 * Holds one locator model for its view; setting Locator stores it without raising a change
 * notification.
 */
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Services;
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LocatorViewModel : ViewModelBase
    {
        private LocatorModel locator;

        public LocatorModel Locator
        {
            get
            {
                return locator;
            }
            set
            {
                locator = value;
            }
        }
    }
}
