using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.ViewModel;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// Screen navigation with a back history.
	/// </summary>
	public interface INavigationService
	{
		bool IsBackButtonVisible { get; set; }

		bool IsFaultSubItemVisible { get; set; }

		bool IsHome { get; }

		bool IsVehicleLookup { get; }

		/// <summary>
		/// Previous and current screens are view models, not views.
		/// </summary>
		ViewModelBase PreviouslyDisplayedScreen { get; }

		ViewModelBase CurrentlyDisplayedScreen { get; }

		void ClearFaultStack();

		/// <summary>
		/// Empties the back history.
		/// </summary>
		void ClearNavigationHistory();

		ViewModelBase GetPreviousScreen();

		/// <summary>
		/// Creates or reuses a view model of type T and shows it.
		/// </summary>
		T NavigateTo<T>() where T : ViewModelBase;

		/// <summary>
		/// Stops navigation using the given menu commands.
		/// </summary>
		void StopNavigation(List<CommandViewModel> mainAndSubMenuCommands);

		/// <summary>
		/// Raised when a module starts or ends reading its data.
		/// </summary>
		event Action<object> ModulesLoadingUpdated;

		/// <summary>
		/// Hands the playback datapoints chosen for graphing to the graph.
		/// </summary>
		void GraphDatapointsAvailableModels(List<DatapointsAvailableModel> datapointsAvailableModels);

		/// <summary>
		/// Lists the playback modules in the left module list.
		/// </summary>
		void UpdateLeftModuleListBoxSourceWithModules(ObservableCollection<ModuleModel> modules);
	}
}
