namespace Dorvodor.Hds.Plugin.Caterpillar.Entities
{
    /// <summary>
    /// Step commands for stepping a value up or down
    /// </summary>
    public enum Step
    {
        /// <summary>
        /// Disabled 
        /// </summary>
        Disabled = 000,

        /// <summary>
        /// Step up by fixed increment 
        /// </summary>
        StepUp = 001,

        /// <summary>
        /// Step down by fixed increment 
        /// </summary>
        StepDown = 002,

        /// <summary>
        /// Maximum step up
        /// </summary>
        MaxUp = 003,

        /// <summary>
        ///  Maximum step down
        /// </summary>
        MaxDown = 004,

        /// <summary>
        /// At the maximum: only a step down is left
        /// </summary>
        StepDownDisabled = MaxUp,

        /// <summary>
        /// At the minimum: only a step up is left
        /// </summary>
        StepUpDisabled = MaxDown
    }
}
