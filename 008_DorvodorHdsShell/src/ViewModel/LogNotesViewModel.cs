/*
 * Backs the log note window: loading lists the notes of the current vehicle-history session,
 * saving adds the typed note to that session, and saving or cancelling sets CloseWindow to true
 * for the view to close. The note list is rebuilt from storage each time it is loaded.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using System.Collections.ObjectModel;
using System.Linq;
using Dorvodor.VehicleHistory.Data.Entries;


namespace Dorvodor.Hds.Shell.ViewModel
{
    public class LogNotesViewModel : ViewModelBase
    {
        private readonly IVehicleHistoryStorageService vehicleHistoryStorageService;
        private RelayCommand saveCommand;
        private RelayCommand cancelCommand;
        private RelayCommand loadWindowCommand;
        private bool? closeWindow = null;
        private string textLogNotes;
        private readonly ObservableCollection<VehicleHistoryLogNoteModel> currentSessionLogNotes;

        public LogNotesViewModel()
        {
            vehicleHistoryStorageService = ServiceLocator.GetService<IVehicleHistoryStorageService>();
            CurrentSessionLogNotes = currentSessionLogNotes = new ObservableCollection<VehicleHistoryLogNoteModel>();
            LoadWindowCommand = loadWindowCommand = new RelayCommand(LoadLogNotes);
            // Save is enabled only when the text holds a non-whitespace character; the WPF relay
            // command asks again as the input changes.
            SaveCommand = saveCommand = new RelayCommand(SaveLogNote, () => !string.IsNullOrWhiteSpace(TextLogNotes));
            CancelCommand = cancelCommand = new RelayCommand(() => CloseWindow = true);
        }

        /// <summary>
        /// Lists the notes of the current session.
        /// </summary>
        private void LoadLogNotes()
        {
            currentSessionLogNotes.Clear();
            // Only log note entries are listed and other entry types in the session are skipped;
            // the list is cleared first, so repeated loads do not add duplicates.
            foreach (var entry in vehicleHistoryStorageService.GetCurrentSession().Entries.OfType<VehicleHistoryLogNoteEntry>())
            {
                currentSessionLogNotes.Add(new VehicleHistoryLogNoteModel(entry));
            }
        }

        private void SaveLogNote()
        {
            vehicleHistoryStorageService.AddLogNote(TextLogNotes);
            // The text is cleared before the list is reloaded, so the box is empty next time and
            // the saved note shows among the session's notes.
            TextLogNotes = string.Empty;
            LoadLogNotes();
            CloseWindow = true;
        }

        public string TextLogNotes
        {
            get
            { return textLogNotes; }

            set
            { Set(ref textLogNotes, value); }
        }

        public bool? CloseWindow
        {
            get { return closeWindow; }
            set { Set(ref closeWindow, value); }
        }

        public ObservableCollection<VehicleHistoryLogNoteModel> CurrentSessionLogNotes { get; }

        public RelayCommand LoadWindowCommand { get; }

        public RelayCommand SaveCommand { get; }

        public RelayCommand CancelCommand { get; }
    }
}
