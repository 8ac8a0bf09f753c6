/*
 * Keeps a test screen's bindable state in step with control messages: the constructor sets default
 * button texts and enables both buttons, then ParseMessage updates progress, start text, start
 * enablement or the datapoint by message code.
 */
using Dorvodor.Hds.Plugin.Base.ViewModel;

namespace Dorvodor.Hds.Plugin.Lmt.ViewModel
{
	public class QuickLearnTestViewModel : PluginViewModelBase
	{
		public QuickLearnTestViewModel ()
		{		
			StartText = Base.Properties.Resources.Start;
			QuitText = Base.Properties.Resources.Quit;

			StartTestEnabled = true;
			QuitTestEnabled = true;
		}

		public override void ParseMessage (string[] fields)
		{
			// The first field must parse as a short or this throws; codes not listed below change
			// nothing.
			var controlMessage = short.Parse (fields [0]);

			switch (controlMessage) {
			case 201:
				HandleStartSpecialTestMessage (fields);
				break;
			case 208:
				ProgressText = fields [1];
				TestAcceptingInput = true;
				break;
			case 105:
				TestAcceptingInput = true;
				StartText = fields [1];
				break;
			case 107:
				TestAcceptingInput = true;
				StartTestEnabled = fields [1] == "1";
				break;
			}
		}

		void HandleStartSpecialTestMessage (string[] subString)
		{
			// Reading begins at the third field, so the field at index 1 is not read here.
			int index = 2;

			uint datapointIdentifier = uint.Parse (subString [index++]);
			Datapoint = Module.CreateDatapoint (datapointIdentifier);
			Datapoint.UpdateDescriptions ();

			var milliseconds = int.Parse (subString [index++]);
			ProgressText = subString [index++];
		}

	}
}
