using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.Helper;

namespace Dorvodor.Hds.Shell.View
{
  public partial class EnterCategoryNameView
  {
  }
}
