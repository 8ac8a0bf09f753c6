/*
 * Contract for the vehicle connection. BeginConnect takes the auto-id items to connect with, and
 * BeginDisconnect ends the link. ConnectionType and ConnectVehicleState report progress, and each
 * has its own change event.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IConnectionService
	{
		event ConnectVehicleEventHandler ConnectVehicleStateChanged;

		event EventHandler ConnectionTypeChanged;

		event EventHandler<IXvdsModule> ModuleInitialized;

		event ModulesFailedToLoadEventHandler ModulesFailedToLoad;

		/// <summary>
		/// This event returns a value; with several subscribers, a plain invocation yields only the
		/// last one's answer.
		/// </summary>
		event ProceedWithFailedModulesEventHandler ProceedWithFailedModules;

		ConnectionType ConnectionType { get; }

		string Rp1210Implementation { get; set; }

		Guid SessionId { get; }

		ConnectVehicleState ConnectVehicleState { get; }

		void BeginConnect(IList<AutoIdItem> autoIdItems);

		void BeginDisconnect();

		/// <summary>
		/// Whether the adapter reaches the vehicle over Wi-Fi.
		/// </summary>
		bool UsingWifi { get; }

		ConnectionMode CurrentConnectionType { get; }

		/// <summary>
		/// Maker of the vehicle adapter in use.
		/// </summary>
		OemName DeviceType { get; }

		Communications Communications { get; }
	}
}
