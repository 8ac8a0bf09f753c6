/*
 * Handles entry of an injector classification code for one injector datapoint. The service's 201
 * message names the datapoint, which supplies the title and the old values kept in
 * changeParameter. OnStart turns the typed code into an id through the code table and sends it
 * with an ACK. The 206 reply completes the history record, stores it and closes with QUIT, so a
 * 206 must follow a 201 because HandleUpdateSuccess relies on changeParameter and Datapoint being
 * set.
 */
using System;
using System.Collections;

using CommonServiceLocator;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Hds.Plugin.Mbe.Properties;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Mbe.ViewModel
{
    public class InjectorClassificationCodeViewModel : PluginViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Maps code numbers, held as strings, to ids 1 to 6, also as strings, with eight codes per
        /// id; filled once by the constructor.
        /// </summary>
        private readonly Hashtable classficationCodeIdTable = new Hashtable();
        /// <summary>
        /// -1 means no valid code; OnStart sets it from the table lookup.
        /// </summary>
        private int codeId = -1;
        private string injectorCodeTitle;
        private string classificationCodeValue;

        /// <summary>
        /// History record built on the 201 message with the old values; the new values are added on
        /// 206.
        /// </summary>
        private VehicleHistoryChangeParameter changeParameter;

        #endregion

        public InjectorClassificationCodeViewModel() : base()
        {
            StartTestEnabled = false;
            QuitTestEnabled = true;
            TestAcceptingInput = true;
            ClassificationCodeValue = string.Empty;
            CreateClassificationCodeIdTable();

            // The designer gets sample text so the layout can be previewed.
            if (IsInDesignMode)
            {
                InjectorCodeTitle = "Injector 1 Classification Code:";
                ClassificationCodeValue = "0-123-456-78-99999";
            }

        }

        #region Public Properties

        public string InjectorCodeTitle
        {
            get => injectorCodeTitle;
            set => Set(ref injectorCodeTitle, value);
        }

        public string ClassificationCodeValue
        {
            get { return classificationCodeValue; }
            set { Set(ref classificationCodeValue, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Process the responses related to this 
        /// test view model.
        /// </summary>
        public override void ParseMessage(string[] fields)
        {
            if (fields == null || fields.Length == 0)
            {
                return;
            }

            // Statuses other than 201 and 206, or a first field that is not a short, are ignored.
            if (short.TryParse(fields[0], out short messageStatus))
            {
                switch (messageStatus)
                {
                    case 201:
                        HandleStartSpecialTestMessage(fields);
                        break;

                    case 206:
                        HandleUpdateSuccess(fields);
                        break;
                }
            }
        }

        private void HandleUpdateSuccess(string[] fields)
        {
            // The history entry is stored on every 206, whatever fields[1] holds; a 206 with no
            // earlier 201 fails here because changeParameter is still null.
            changeParameter.EnglishNewValue = Datapoint.EnglishValue;
            changeParameter.MetricNewValue = Datapoint.MetricValue;
            ServiceLocator.Current.GetInstance<IVehicleHistoryStorageService>().AddChangeParameter(changeParameter);
            // Status 702 shows the message text from fields[2] and clears the entry field.
            if (int.Parse(fields[1]) == 702)
            {
                Messenger.Default.Send(new DialogMessage(fields[2], null)
                {
                    Button = System.Windows.MessageBoxButton.OK,
                    Icon = System.Windows.MessageBoxImage.Asterisk
                });
                ClassificationCodeValue = string.Empty;
            }


            // Every 206, whether or not it is 702, ends the routine with QUIT.
            string tx = $"{(short)TestCommand.QUIT}§";
            _ = Module.SendMessageResponse(0, tx);

        }

        private void HandleStartSpecialTestMessage(string[] fields)
        {
            // fields[2] is the datapoint id; uint.Parse throws if it is not an unsigned number.
            Datapoint = Module.CreateDatapoint(uint.Parse(fields[2]));
            Datapoint.UpdateAttributes(DatapointAttributes.Description);
            Datapoint.UpdateDescriptions();
            InjectorCodeTitle = $"{Datapoint.LongDescription} {Resources.ClassificationCode}";

            // The old values are read now, before the update, so the history record ends up
            // holding both old and new values.
            changeParameter = new VehicleHistoryChangeParameter()
            {
                Description = Resources.InjectorClassificationCode +" - "+ Datapoint.LongDescription,
                EnglishOldValue = Datapoint.EnglishValue,
                EnglishUnits = Datapoint.EnglishUnits,
                MetricOldValue = Datapoint.MetricValue,
                MetricUnits = Datapoint.MetricUnits
            };

        }

        protected override void OnStart()
        {
            // Takes the second dash-separated group and drops its first character, so
            // "0-145-456-78-99999" gives "45", which is 45. Input with no dash, an empty or
            // non-numeric group, or a value outside the short range throws here.
            int classifCode = Convert.ToInt16(ClassificationCodeValue.Split('-')[1].Remove(0, 1));
            codeId = GetIdForClassificationCode(classifCode);
            // An unknown code shows an error dialog and sends nothing, leaving Start unchanged.
            if (codeId == -1)
            {
                Messenger.Default.Send(new DialogMessage($"{Resources.InvalidClassificationCode}", null)
                {
                    Button = System.Windows.MessageBoxButton.OK,
                    Icon = System.Windows.MessageBoxImage.Hand
                });
                return;
            }

            // Sends the ACK code, then the id between separators; code 45 gives the ACK code, then
            // "§1§".
            string tx = $"{(short)TestCommand.StartTestButtonClicked}§";
            tx += codeId.ToString() + "§";
            _ = Module.SendMessageResponse(0, tx);
            StartTestEnabled = false;
        }


        /// <summary>
        /// Populate the classification code table.
        /// </summary>
        private void CreateClassificationCodeIdTable()
        {
            // Keys must be unique, because Hashtable.Add throws on a duplicate.
            classficationCodeIdTable.Add("1", "1");
            classficationCodeIdTable.Add("11", "1");
            classficationCodeIdTable.Add("45", "1");
            classficationCodeIdTable.Add("48", "1");
            classficationCodeIdTable.Add("67", "1");
            classficationCodeIdTable.Add("75", "1");
            classficationCodeIdTable.Add("90", "1");
            classficationCodeIdTable.Add("95", "1");
            classficationCodeIdTable.Add("12", "2");
            classficationCodeIdTable.Add("30", "2");
            classficationCodeIdTable.Add("33", "2");
            classficationCodeIdTable.Add("46", "2");
            classficationCodeIdTable.Add("47", "2");
            classficationCodeIdTable.Add("60", "2");
            classficationCodeIdTable.Add("77", "2");
            classficationCodeIdTable.Add("88", "2");
            classficationCodeIdTable.Add("2", "3");
            classficationCodeIdTable.Add("13", "3");
            classficationCodeIdTable.Add("44", "3");
            classficationCodeIdTable.Add("51", "3");
            classficationCodeIdTable.Add("62", "3");
            classficationCodeIdTable.Add("65", "3");
            classficationCodeIdTable.Add("86", "3");
            classficationCodeIdTable.Add("89", "3");
            classficationCodeIdTable.Add("14", "4");
            classficationCodeIdTable.Add("28", "4");
            classficationCodeIdTable.Add("31", "4");
            classficationCodeIdTable.Add("49", "4");
            classficationCodeIdTable.Add("64", "4");
            classficationCodeIdTable.Add("79", "4");
            classficationCodeIdTable.Add("84", "4");
            classficationCodeIdTable.Add("97", "4");
            classficationCodeIdTable.Add("3", "5");
            classficationCodeIdTable.Add("15", "5");
            classficationCodeIdTable.Add("18", "5");
            classficationCodeIdTable.Add("29", "5");
            classficationCodeIdTable.Add("42", "5");
            classficationCodeIdTable.Add("63", "5");
            classficationCodeIdTable.Add("66", "5");
            classficationCodeIdTable.Add("82", "5");
            classficationCodeIdTable.Add("16", "6");
            classficationCodeIdTable.Add("20", "6");
            classficationCodeIdTable.Add("27", "6");
            classficationCodeIdTable.Add("61", "6");
            classficationCodeIdTable.Add("68", "6");
            classficationCodeIdTable.Add("80", "6");
            classficationCodeIdTable.Add("87", "6");
            classficationCodeIdTable.Add("98", "6");
        }

        /// <summary>
        /// Retrieve the Id for an injector classification code.
        /// </summary>
        /// <param name="code"> the classification code.</param>
        /// <returns>The id if the code is in the table; -1 otherwise.</returns>
        private int GetIdForClassificationCode(int code)
        {
            // Scans every entry and compares numerically, so a group like "01", parsed to 1,
            // matches key "1". All keys are distinct numbers, so at most one entry matches and
            // Hashtable order does not affect the result.
            foreach (DictionaryEntry dictItem in classficationCodeIdTable)
            {
                if (Convert.ToInt16(dictItem.Key) == code)
                {
                    return Convert.ToInt16(dictItem.Value);
                }
            }
            return -1;
        }
        #endregion

    }
}
