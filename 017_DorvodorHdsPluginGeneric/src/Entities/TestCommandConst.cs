namespace Dorvodor.Hds.Plugin.Generic
{
    /// <summary>
    /// Message numbers of the action-calibration and AFT screens, the same as the host's start,
    /// success, failure, set-label and screen-control numbers.
    /// </summary>
    public static class TestCommandConst
    {
        public const int START_TEST = 201;
        public const int TEST_COMPLETED = 206;
        public const int TEST_FAILED = 217;
        public const int WORD_MSG = 208;
        public const int PROGRESS_MSG = 103;
        public const int BUTTON_TEXT = 105;
        public const int QUIT_TEXT = 106;
        public const int BUTTON_ENABLE = 107;
        public const int QUIT_ENABLE = 108;
    }
}
