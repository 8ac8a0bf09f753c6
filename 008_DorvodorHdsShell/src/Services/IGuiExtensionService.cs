using System;
using System.Windows.Controls;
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

		bool IsTestRunning { get; }

		void AbortTest();

		/// <summary>
		/// Returns false when the test did not start.
		/// </summary>
		bool RunTest(IXvdsDatapoint datapoint);

		void ExecuteTest(IXvdsDatapoint datapoint);

		/// <summary>
		/// Runs the test after the given delay in milliseconds.
		/// </summary>
		void ExecuteTest(IXvdsDatapoint datapoint, int delay);

		/// <summary>
		/// The view the running test's plugin last asked to show, or null.
		/// </summary>
		UserControl GetCurrentViewControl();
	}
}
