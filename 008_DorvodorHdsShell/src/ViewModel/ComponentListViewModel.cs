/*
 * Holds the component models for a component list view; replacing ComponentModels raises no change
 * notification, so set it before the view binds.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Models;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.ViewModel
{
    public class ComponentListViewModel : ViewModelBase
    {
        #region Getters/Setters
        private List<ComponentModel> _componentModels;
        public List<ComponentModel> ComponentModels
        {
            get { return _componentModels; }
            set
            {
                _componentModels = value;
            }
        }
        #endregion
    }
}
