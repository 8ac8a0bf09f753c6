using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// OEM application catalog: loaded from a configuration path, grouped into OemGroups, refreshed
	/// on demand, and matched against modules.
	/// </summary>
	public interface IOemApplicationService
	{
		int DefaultApplicationId { get; set; }

		IEnumerable<OemGroupModel> OemGroups { get; }

		void LoadApplicationConfiguration(string path);

		void Refresh();

		void RefreshFaultStatus();

		bool DoesOemApplicationSupportModule(OemApplicationModel application, IXvdsModule module);

		OemGroupModel FindOemGroup(IXvdsModule module);
	}
}
