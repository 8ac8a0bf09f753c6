/*
 * Describes a help menu entry with its description, link, nested sub-items, thumbnail and
 * duration, declared as a partial class.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Ioc;

namespace Dorvodor.Hds.Shell.Models
{
    public partial class HelpMenuItemModel
    {
        private string _description;
        private string _url;
        private List<HelpMenuItemModel> _subItems;
        private string _thumbnailUrl;
        private string _duration;

        public string Description { get; private set; }
        public string Url { get; private set; }
        public List<HelpMenuItemModel> SubItems { get; private set; }
        public string ThumbnailUrl { get; set; }
        /// <summary>
        /// Evaluated on every read, so each access calls GetThumbnailImageAsync again instead of
        /// reusing an earlier image.
        /// </summary>
        public BitmapSource ThumbnailImage => GetThumbnailImageAsync();
        public string Duration { get; set; }
    }
}
