/*
 * Shows three aftertreatment service-regeneration choices sent by the diagnostic service and sends
 * back the index of the one the technician picks. ParseMessage checks the first field for code 201
 * and passes the whole message to HandleStartSpecialTestMessage, which reads fixed field
 * positions. Start stays disabled until an item is selected.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Generic.Model;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class ExhaustAFTServiceRegenViewModel : PluginViewModelBase
    {
        #region Fields

        private ExhaustAFTTestItemModel selectedItem;

        public ExhaustAFTServiceRegenViewModel()
        {
            StartTestEnabled = false;
            AFTItems = new ObservableCollection<ExhaustAFTTestItemModel>();
        }

        #endregion Fields

        #region Properties

        public ObservableCollection<ExhaustAFTTestItemModel> AFTItems { get; set; }

        public ExhaustAFTTestItemModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    RaisePropertyChanged(nameof(SelectedItem));
                    // Start is enabled only while an item is selected.
                    StartTestEnabled = value != null;
                }
            }
        }

        #endregion Properties

        public override void ParseMessage(string[] fields)
        {
            int nextIndex = 0;

            if (nextIndex < fields.Length)
            {
                // Only the first field is tested, and a match hands over the full array
                // rather than an index.
                if (int.TryParse(fields[nextIndex++], out int msgCode) && msgCode == 201)
                {
                    HandleStartSpecialTestMessage(fields);
                }
            }
        }

        private void HandleStartSpecialTestMessage(string[] fields)
        {
            // The datapoint id is field 2; then fields 6/7, 8/9 and 10/11 are name/index pairs for
            // the three items.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();
            // Field 12 is compared as text with each index field; the matching item is light blue
            // and the others gray. For example, if field 12 and field 9 are both "3", only the
            // second item is highlighted.
            AFTItems.Add(new ExhaustAFTTestItemModel() { Index = int.Parse(fields[7]), Name = fields[6], Status = fields[12] == fields[7] ? System.Windows.Media.Brushes.LightBlue : System.Windows.Media.Brushes.Gray });
            AFTItems.Add(new ExhaustAFTTestItemModel() { Index = int.Parse(fields[9]), Name = fields[8], Status = fields[12] == fields[9] ? System.Windows.Media.Brushes.LightBlue : System.Windows.Media.Brushes.Gray });
            AFTItems.Add(new ExhaustAFTTestItemModel() { Index = int.Parse(fields[11]), Name = fields[10], Status = fields[12] == fields[11] ? System.Windows.Media.Brushes.LightBlue : System.Windows.Media.Brushes.Gray });
        }

        protected override void OnStart()
        {
            // Sends the STARTSPECIALTEST code and the selected item's index, each followed by §.
            Module.SendMessageResponse(Base.Properties.ConstValue.OK_RESPONSE_CODE,
                                       $"{(int)TestCommand.STARTSPECIALTEST}§{SelectedItem.Index}§");
        }
    }
}
