
namespace Dorvodor.Hds.Shell.Entities
{
	/// <summary>
	/// Provides a list of commands to be passed to the test unit.
	/// </summary>
	public enum TestCommand
	{
		/// <summary>
		/// The Test Command value that specifies to display a message.
		/// </summary>
		MessageDraw = 200,

		/// <summary>
		/// The Test Command value that specifies to start the test.
		/// </summary>
		StartTest,

		/// <summary>
		/// The Test Command value that specifies to end the test, enabling the exit button.
		/// </summary>
		EndTest,

		/// <summary>
		/// The Test Command value that specifies to display the send message error.
		/// </summary>
		SendMessageError,

		/// <summary>
		/// The Test Command value that specifies to display the quit test button clicked message.
		/// </summary>
		QuitTestButtonClicked,

		/// <summary>
		/// The Test Command value that specifies to turn on the task complete indicator.
		/// </summary>
		EndTestResponse,

		/// <summary>
		/// The Test Command value that specifies to turn on the task complete indicator.
		/// </summary>
		UpdateSuccess,

		/// <summary>
		/// The Test Command value that specifies to start the test.
		/// </summary>
		StartTestButtonClicked,

		/// <summary>
		/// The Test Command value that specifies to update the label.
		/// </summary>
		SetLabel,

		/// <summary>
		/// The Test Command value that specifies to set the back color of the window.
		/// </summary>
		SetBackColor,

		/// <summary>
		/// The Test Command value that specifies to show the exit dialog.
		/// </summary>
		ShowExitMessage,

		/// <summary>
		/// The Test Command value that specifies to save the test result.
		/// </summary>
		SaveResult,

		/// <summary>
		/// The Test Command value that specifies to abort the test.
		/// </summary>
		AbortTest,

		/// <summary>
		/// The Test Command value that specifies to display the exit test caption.
		/// </summary>
		ShowCautionDialog,

		/// <summary>
		/// The Test Command value that specifies to hide the stop test button and go back button.  Test passed.
		/// </summary>
		ProgrammingComplete,

		/// <summary>
		/// The Test Command value that specifies to hide the stop test button and go back button.  Test completed.
		/// </summary>
		StopTest,
		
		/// <summary>
		/// The Test Command value that specifies to display a pre-formatted message.  Script will wait for continue operation.
		/// </summary>
		MessageDrawNoUiResponse,

		/// <summary>
		/// The Test Command value that specifies to turn on the task failed indicator.
		/// </summary>
		UpdateFailure,

        /// <summary>
        /// The Test Command value that specifies to set the picture that relates to a vds id.
        /// </summary>
        SetPicVdsid,

		LoadPlugin = 221,

		UnloadPlugin,
	}
}
