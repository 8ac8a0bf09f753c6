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
	}
}
