using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models.Ralvomex;
using Dorvodor.Hds.Shell.Services.Ralvomex;

namespace Dorvodor.Hds.Shell.View
{
  public partial class RalvomexOemAppsView
  {
  }
}
