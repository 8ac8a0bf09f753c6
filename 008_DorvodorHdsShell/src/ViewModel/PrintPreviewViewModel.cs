using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// The view model of the PrintPreview window.
    /// </summary>
    public class PrintPreviewViewModel : ViewModelBase
    {
        #region Private Fields
        private RelayCommand loadWindowCommand;
        private RelayCommand printCommand;
        private RelayCommand printUsingSystemCommand;

        /// <summary>
        /// Starts at 1 so a print with no change by the user still yields one copy; short matches
        /// PrinterSettings.Copies.
        /// </summary>
        private short copies = 1;    // The number of copies to print when printing as a graphic.
        private string selectedColor;
        private Printer selectedPrinter;
        private bool? isCloseWindow;
        /// <summary>
        /// These two flags decide whether the color and copy areas are shown in the window.
        /// </summary>
        private bool showColorSelection;
        private bool showCopySelection;
        /// <summary>
        /// Document previewed and printed; PageCount should match the pages it produces.
        /// </summary>
        private PrintDocument document;
        private int pageCount;
        /// <summary>
        /// Readonly collections; the view binds to these same instances.
        /// </summary>
        private readonly ObservableCollection<Printer> installedPrinters;
        private readonly List<string> colors;
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the document being previewed.
        /// </summary>
        public PrintDocument Document
        {
            get { return this.document; }
            set { this.document = value; }
        }

        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        public int PageCount
        {
            get { return this.pageCount; }
            set { this.pageCount = value; }
        }

        /// <summary>
        /// Gets the printers installed in the system.
        /// </summary>
        public ObservableCollection<Printer> InstalledPrinters => this.installedPrinters;

        /// <summary>
        /// Gets the list of possible color modes the user can select from.
        /// </summary>
        public List<string> Colors => this.colors;

        /// <summary>
        /// Gets or sets the number of copies to print when printing a PDF (printing as a graphic).
        /// </summary>
        public short Copies
        {
            // Copies applies only when printing as a graphic.
            get { return this.copies; }
            set { this.copies = value; }
        }

        /// <summary>
        /// Gets or sets the selected color mode.
        /// </summary>
        public string SelectedColor
        {
            // Expected to be one of the entries in Colors.
            get { return this.selectedColor; }
            set { this.selectedColor = value; }
        }

        /// <summary>
        /// Gets or sets the selected printer.
        /// </summary>
        public Printer SelectedPrinter
        {
            // Expected to be one of the entries in InstalledPrinters.
            get { return this.selectedPrinter; }
            set { this.selectedPrinter = value; }
        }

        /// <summary>
        /// Gets or sets whether the window should show the color selection area.
        /// </summary>
        public bool ShowColorSelection
        {
            get { return this.showColorSelection; }
            set { this.showColorSelection = value; }
        }

        /// <summary>
        /// Gets or sets whether the window should show the copy selection area.
        /// </summary>
        public bool ShowCopySelection
        {
            get { return this.showCopySelection; }
            set { this.showCopySelection = value; }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Gets the LoadWindowCommand.
        /// </summary>
        public RelayCommand LoadWindowCommand { get; }

        /// <summary>
        /// Gets the PrintCommand.
        /// </summary>
        public RelayCommand PrintCommand { get; }

        /// <summary>
        /// Gets the PrintUsingSystemCommand.
        /// </summary>
        public RelayCommand PrintUsingSystemCommand { get; }

        /// <summary>
        /// Gets or sets whether the window should be closed.
        /// </summary>
        public bool? IsCloseWindow
        {
            // Three-state close flag: null leaves the window open.
            get { return this.isCloseWindow; }
            set { this.isCloseWindow = value; }
        }
        #endregion
    }
}
