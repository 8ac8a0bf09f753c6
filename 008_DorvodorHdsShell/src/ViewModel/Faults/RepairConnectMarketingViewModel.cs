/*
 * View model exposing a URI as a change-notifying property, plus a navigating command that takes a
 * browser's cancellable navigation event args.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Shell;
using System;
using System.Windows;
using System.Windows.Navigation;

namespace Dorvodor.Hds.Shell.ViewModel.Faults
{
    public class RepairConnectMarketingViewModel : ViewModelBase
    {
        private const string HtmlPath = "RepairConnect\\RepairConnect HTML Marketing Page.html";
        private Uri uri;

        public Uri Uri
        {
            get => uri;
            // Set raises PropertyChanged only when the value differs.
            set => Set(ref uri, value);
        }

        public RelayCommand<NavigatingCancelEventArgs> WebBrowserNavigatingCommand { get; }
    }
}
