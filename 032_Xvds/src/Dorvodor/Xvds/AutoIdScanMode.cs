/*
 * Names scan modes with distinct power-of-two short values; without [Flags], ToString prints a
 * combined value as a number.
 */
namespace Dorvodor.Xvds
{
    public enum AutoIdScanMode : short
    {
        None = 0,
        Auto = 1,
        Manual = 2,
        Demo = 4,
        Lmt = 8,
        Hmmwv = 16,
        OBDII = 32,
        Chrysler = 64,
        DpfRegen = 128,
        Isuzu = 256,
        Jcb = 512,
        Deere = 1024,
        TorlalorFfm = 2048,
        CARBPrecheck = 4096,
    }
}
