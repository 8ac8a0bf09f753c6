/*
 * Part of the SvgView class that holds two private fields: one current locator model and a list of
 * locator models.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Cyvivia.Controls;
using Cyvivia.ReaderSvg.Serialization;
using GalaSoft.MvvmLight.Messaging;
using Dorvodor.Hds.Shell.DataDefinitions;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.ViewModels;
using Dorvodor.Xvds;
using System.Windows;

namespace Dorvodor.Hds.Shell.View
{
  public partial class SvgView
  {
    private LocatorModel currentLocator;
    private List<LocatorModel> locatorModels;
  }
}
