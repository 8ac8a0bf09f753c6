using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Helper.Ralvomex;

namespace Dorvodor.Hds.Shell.View.Ralvomex
{
  public partial class RalvomexProductKeySelectView : Window
  {
  }
}
