/*
 * Holds two xVDS base folder paths, one per storage root.
 */
namespace Dorvodor.Hds.Common.InfoText
{
    public class InfoText
    {
        private const string _xVdsBaseFolder = "\\Hard Disk\\Dorvodor\\xVDS";
        private const string _xVdsBaseFolderCF = "\\FlashFx Disk\\Dorvodor\\xVDS";
    }
}
