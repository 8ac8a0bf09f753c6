using System;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// Runs plugin tests on a datapoint; disposable, so hooked plugins can be released.
	/// </summary>
	public interface IGuiExtensionService : IDisposable
	{
		/// <summary>
		/// Asks the shell to show a plugin view.
		/// </summary>
		event EventHandler<DisplayPluginViewEventArgs> DisplayPlugin;

		event EventHandler TestEnded;

		/// <summary>
		/// Starting, Started, Ending and Ended events bracket each test run.
		/// </summary>
		event EventHandler TestEnding;

		event EventHandler TestStarted;

		event EventHandler TestStarting;

		IXvdsDatapoint Datapoint { get; }

		bool TestRunning { get; }

		void AbortTest();

		/// <summary>
		/// Returns false when the test did not start.
		/// </summary>
		bool RunTest(IXvdsDatapoint datapoint);
	}
}
