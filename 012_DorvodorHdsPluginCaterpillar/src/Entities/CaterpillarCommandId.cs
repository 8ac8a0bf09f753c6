namespace Dorvodor.Hds.Plugin.Caterpillar.Entities
{
    /// <summary>
    /// Caterpillar command IDs
    /// </summary>
    public enum CaterpillarCommandId : int
    {
        /// <summary>
        /// Tells the Gauge that the following text is to be loaded into one of 10 
        /// sets. Load takes place upon receipt. The message format is as follows: 
        /// 100‹n · [x ¹ [DatapointName ‹ Value] · [DatapointName ‹ Value] ... ]¤
        /// </summary>
        CommandGaugeSet = 100,

        /// <summary>
        /// CATERPILLAR Retrieving results.
        /// </summary>
        MessageResponsePrevResult = 101,

        /// <summary>
        /// CATERPILLAR Test End
        /// </summary>
        CommandCaterpillarTestEnd = 102,

        /// <summary>
        /// Response to run test command.
        /// </summary>
        MessageResponseRunTest = 103,

        /// <summary>
        /// Response to cancel command.
        /// </summary>
        MessageResponseCancel = 104,

        /// <summary>
        /// Response to CATERPILLAR update message.
        /// </summary>
        MessageResponseDpRegister = 105,

        /// <summary>
        /// Sets datapoints to be watched. A device that understands this command 
        /// will respond with 105¤. Once the server gets this reply it will 
        /// begin sending 108 messages to the device.
        /// </summary>
        CommandDpRegister = 106,

        /// <summary>
        /// Response to the datapoint update message.
        /// </summary>
        MessageResponseUpdate = 107,

        /// <summary>
        /// Informs the device of new data to be shown. The devices displays the 
        /// datapoints by name in the order provided.
        /// </summary>
        CommandCaterpillarMessageUpdate = 108,

        /// <summary>
        /// Updates the "focus" datapoint the device is displaying. Format is:
        /// 109‹$[DatapointName]‹[Data]¤ (As in the200¤ example)
        /// </summary>
        MessageDpUpdate = 109,

        /// <summary>
        /// Command Datapoint Unregister
        /// </summary>
        CommandDpUnregister = 110,

        /// <summary>
        /// Command Message Reset
        /// </summary>
        MessageReset = 111,

        /// <summary>
        /// Enumerated value message
        /// </summary>
        MessageEnum = 112,

        /// <summary>
        /// Numeric value message
        /// </summary>
        MessageNumeric = 113,

        /// <summary>
        /// The host's start test message (header 201).
        /// </summary>
        MessageResponseStartTestCommand = (int)Common.Entities.TestCommand.StartTest,

        /// <summary>
        /// The host's test completed message (header 206).
        /// </summary>
        MessageResponseTestCompleted = (int)Common.Entities.TestCommand.UpdateSuccess,

        /// <summary>
        /// Stops the test when no rating map can be chosen.
        /// </summary>
        MessageTestStop = (int)Common.Entities.TestCommand.StopTest
    }
}
