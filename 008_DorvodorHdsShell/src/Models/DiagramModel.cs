using System.ComponentModel;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Models
{
	/// <summary>
	/// Holds one diagram, either as an image object or as raw SVG bytes. All members are
	/// auto-properties, so this class itself never raises PropertyChanged.
	/// </summary>
	public class DiagramModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public string DiagramName { get; set; }

		public string FaultDescription { get; set; }

		public DiagramType DiagramType { get; set; }

		public object DiagramImage { get; set; }

		public bool IsImageLoaded { get; set; }

		public ImageEntry ImageEntry { get; set; }

		public byte[] SvgBytes { get; set; }

		/// <summary>The diagram as shown in the diagram window (SvgView), built from its picture or SVG;
		/// kept in an object field so that the model loads where WPF is not at hand.</summary>
		public System.Windows.FrameworkElement Diagram { get => (System.Windows.FrameworkElement)diagram; set => diagram = value; }

		private object diagram;

		/// <summary>The names of the diagram pages linked with this one, in page order; null when it has no pages.</summary>
		public System.Collections.Generic.List<string> LinkNames { get; set; }
	}
}
