/*
 * Runs a transmission shift test. A start message from the diagnostic module builds six gear
 * tiles, subscribes to live data and selects the tile that matches the vehicle's current gear.
 * After that, technician clicks, current-gear updates and successful shifts all move one shared
 * selection. Start sends the selected tile's gear number to the module and stays disabled until an
 * update-success message arrives, which re-enables it and advances to the next tile. The selection
 * is a 1-based position into Gears, so the start message must be handled before any click,
 * datapoint or success message.
 */
using System;
using System.Collections.ObjectModel;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Lmt.Entities;
using Dorvodor.Hds.Plugin.Lmt.Model;
using Dorvodor.Hds.Plugin.Lmt.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Command;

namespace Dorvodor.Hds.Plugin.Generic.ViewModel
{
    public class ShiftTransmissionViewModel : PluginViewModelBase
    {
        /// <summary>
        /// gearSelected is the 1-based position of the highlighted tile (Gears[gearSelected - 1])
        /// and starts at 1, matching the first tile, which is built with IsSelected true;
        /// gearCommanded starts at 0 and then holds the last gear number sent.
        /// </summary>
        private int gearCommanded, gearSelected = 1;
        private IXvdsDatapoint currentGearDatapoint;

        #region Constructor

        public ShiftTransmissionViewModel()
        {
            ProgressText = Resources.SelectGearAndClickStart;

            if (IsInDesignModeStatic)
            {
                Gears = new ObservableCollection<GearModel>
                {
                    new GearModel { Index = 0, Name = "D1", GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = true },
                    new GearModel { Index = 1, Name = "D2", GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = false },
                    new GearModel { Index = 2, Name = "D3", GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = false },
                    new GearModel { Index = 3, Name = "D4", GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = false },
                    new GearModel { Index = 4, Name = "D3", GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = false },
                    new GearModel { Index = 5, Name = "D2", GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = false }
                };

                RaisePropertyChanged(() => Gears);
            }
        }
        #endregion

        #region Properties

        public ObservableCollection<GearModel> Gears { get; set; }

        #endregion

        #region Methods

        public override void ParseMessage(string[] fields)
        {
            var index = 0;

            // Field 0 is the command code; messages with any other code are ignored.
            var testCommand = (TestCommand) int.Parse(fields[index++]);
            switch (testCommand)
            {
                case TestCommand.StartCommandFromJ2497Tool:
                    HandleStartTestMessage(fields);
                    break;
                case TestCommand.UpdateSucceeded:
                    HandleUpdateSuccess();
                    break;
            }
        }

        private void HandleStartTestMessage(string[] fields)
        {
            currentGearDatapoint = Module.GetDatapoint(SupportedUdis.CurrentGear);
            Gears = new ObservableCollection<GearModel>();
            gearSelected = 1;
            for (int i = 0; i < 6; i++)
            {
                // Tiles run up and then back down: i = 0..3 give D1..D4, i = 4 gives D(7 - 4) = D3
                // and i = 5 gives D2, so positions 1..6 read D1 D2 D3 D4 D3 D2.
                var name = i <= 3 ? "D" + (i + 1) : "D" + (7 - i);
                var gear = new GearModel { Index = i, Name = name, GetTestAcceptingInput = () => TestAcceptingInput, IsSelected = i == 0 };
                gear.Clicked += Gear_Clicked;
                Gears.Add(gear);
            }
            RaisePropertyChanged(() => Gears);

            // fields[2] names the routine datapoint and fields[4] selects its associated
            // parameters.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateDescriptions();
            PopulateAssociatedParameters(int.Parse(fields[4]));

            Module.DatapointReceived -= Module_DatapointReceived;
            Module.DatapointReceived += Module_DatapointReceived;
            Module.SubscribeDatapoints(DatapointsSubscribed);

            // The current gear is requested on the bus at once, and its value, which must parse as
            // an integer from 1 to 6, picks the starting tile.
            currentGearDatapoint.UpdateAttributes(DatapointAttributes.Value);
            ChangeSelectedGear(int.Parse(currentGearDatapoint.Value));
        }

        private void HandleUpdateSuccess()
        {
            StartTestEnabled = true;
            // Moves to the next tile and wraps from position 6 back to 1, so repeated successful
            // shifts walk D1, D2, D3, D4, D3, D2 and start again.
            if (gearSelected == 6)
            {
                ChangeSelectedGear(1);
            }
            else
            {
                ChangeSelectedGear(gearSelected + 1);
            }
        }

        private void Module_DatapointReceived(object sender, DatapointReceivedEventArgs e)
        {
            // Only current-gear updates move the selection, and the received value is used
            // directly as a tile position.
            if (e.Datapoint.Id == currentGearDatapoint.Id)
            {
                ChangeSelectedGear(int.Parse(e.Datapoint.Value));
            }
        }

        private void Gear_Clicked(object sender, int id)
        {
            ChangeSelectedGear(id);
        }

        protected override void OnStart()
        {
            // Strips the leading "D" from the tile name to get the gear number, e.g. position 5 ->
            // Gears[4] "D3" -> 3.
            gearCommanded = int.Parse(Gears[gearSelected - 1].Name.Remove(0, 1));
            StartTestEnabled = false;
            // The {0:d} format writes the enum's integer value followed by § and the gear number;
            // Start stays off until the module replies with UpdateSucceeded.
            Module.SendMessageResponse(ModuleMessageTypes.ExecuteCommand, string.Format("{0:d}§{1:d}", TestCommand.ExecuteTest, gearCommanded));

        }

        public override void Cleanup()
        {
            Module.DatapointReceived -= Module_DatapointReceived;
            base.Cleanup();
        }

        private void ChangeSelectedGear(int value)
        {
            // A call with the current position does nothing; otherwise the old tile is cleared
            // before the new one is set, so at most one tile is selected, and value must lie in
            // 1..6.
            if (value != gearSelected)
            {
                Gears[gearSelected - 1].IsSelected = false;
                gearSelected = value;
                Gears[gearSelected - 1].IsSelected = true;

                RaisePropertyChanged(() => Gears);
            }
        }

        #endregion
    }
}
