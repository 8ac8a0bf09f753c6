/*
 * Carries one locator's display data: caption, name, fault description and diagram type. Its image
 * is held in three forms: a display object, an ImageEntry and raw SVG bytes, plus a flag for
 * whether the image was loaded. Each property simply reads or writes its backing field, so setting
 * one raises no PropertyChanged event.
 */
using System.Xml.XPath;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Serialization;
using Cyvivia;
using Renrizo.Sdk.DataServices.RepairConnect.Helpers;
using Dorvodor.Hds.Shell.Entities;
using Application = System.Windows.Application;

namespace Dorvodor.Hds.Shell.Models
{
    public class LocatorModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Declarations
        private string _caption;
        private string _name;
        private object _image;
        private bool _imageLoaded;
        private ImageEntry _locatorImage;
        private string _faultDescription;
        private PropertyChangedEventHandler _propChanged;
        DiagramType _diagramType;
        byte[] _svgByteArray;
        #endregion

        #region Properties
        public string Caption
        {
            get => _caption;
            set { _caption = value; }
        }

        public string LocatorName
        {
            get => _name;
            set { _name = value; }
        }

        public string FaultDescription
        {
            get => _faultDescription;
            set { _faultDescription = value; }
        }

        public DiagramType DiagramType
        {
            get => _diagramType;
            set { _diagramType = value; }
        }

        /// <summary>
        /// Typed object so it can hold whatever image value the view binds to; this class does no
        /// conversion.
        /// </summary>
        public object LocatorImage
        {
            get => _image;
            set { _image = value; }
        }

        /// <summary>
        /// Only callers set this; nothing here updates it when LocatorImage or SvgBytes changes.
        /// </summary>
        public bool IsImageLoaded
        {
            get => _imageLoaded;
            set { _imageLoaded = value; }
        }
        #endregion

        public ImageEntry ImageEntry
        {
            get => _locatorImage;
            set { _locatorImage = value; }
        }

        /// <summary>
        /// Kept alongside LocatorImage; neither is derived from the other in this class.
        /// </summary>
        public byte[] SvgBytes
        {
            get => _svgByteArray;
            set { _svgByteArray = value; }
        }
    }
}
