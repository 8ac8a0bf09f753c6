using System.Collections.Generic;
using System.Linq;
using System.Printing;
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
        public PrintPreviewViewModel(PrintDocument document, int pageCount)
        {
            this.document = document;
            this.pageCount = pageCount;
            this.installedPrinters = new ObservableCollection<Printer>();
            this.colors = new List<string>();
            this.LoadWindowCommand = this.loadWindowCommand = new RelayCommand(this.LoadPrinters);
            this.PrintCommand = this.printCommand = new RelayCommand(() => this.Print(true), () => this.SelectedPrinter != null);
            this.PrintUsingSystemCommand = this.printUsingSystemCommand = new RelayCommand(() => this.Print(false));
        }

        /// <summary>
        /// Lists the installed printers (the default one selected) and the color modes of the selected one.
        /// </summary>
        private void LoadPrinters()
        {
            this.installedPrinters.Clear();
            var defaultPrinter = new PrinterSettings().PrinterName;
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                var settings = new PrinterSettings { PrinterName = name };
                this.installedPrinters.Add(new Printer
                {
                    Name = name, IsDefault = name == defaultPrinter, IsLocal = !name.StartsWith(@"\\"), IsNetwork = name.StartsWith(@"\\"), MaxCopyCount = settings.MaximumCopies,
                    OutputColors = settings.SupportsColor ? new List<OutputColor> { OutputColor.Color, OutputColor.Monochrome } : new List<OutputColor> { OutputColor.Monochrome }
                });
            }

            this.SelectedPrinter = this.installedPrinters.FirstOrDefault(p => p.IsDefault) ?? this.installedPrinters.FirstOrDefault();
            this.colors.Clear();
            this.colors.AddRange((this.SelectedPrinter?.OutputColors ?? new List<OutputColor>()).Select(c => c.ToString()));
            this.SelectedColor = this.colors.FirstOrDefault();
            this.ShowColorSelection = this.colors.Count > 1;
            this.ShowCopySelection = this.SelectedPrinter != null && this.SelectedPrinter.MaxCopyCount > 1;
            this.RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Prints the document on the selected printer with the chosen copies and color, or on the system's default
        /// printer; then closes the window.
        /// </summary>
        private void Print(bool useSelection)
        {
            if (useSelection)
            {
                this.document.PrinterSettings.PrinterName = this.SelectedPrinter.Name;
                this.document.PrinterSettings.Copies = this.Copies;
                this.document.DefaultPageSettings.Color = this.SelectedColor == OutputColor.Color.ToString();
            }

            this.document.Print();
            this.IsCloseWindow = true;
            this.RaisePropertyChanged(nameof(this.IsCloseWindow));
        }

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
