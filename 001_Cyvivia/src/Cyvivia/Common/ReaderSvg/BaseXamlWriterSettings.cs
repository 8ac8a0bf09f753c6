using System.Collections.Generic;
using System.Diagnostics;
// ReSharper disable MemberCanBePrivate.Global

#pragma warning disable 1591

namespace Cyvivia.Common.ReaderSvg
{
    public abstract class BaseXamlWriterSettings
    {
        public const string DefaultXamlNamespaceDeclaration = "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _numberFormatString;
        private ResolveImagePathDelegate _resolveImagePath;
        private Dictionary<string, object> _namedObjects;
        private string          _xamlNamespace;    // This is usually the default XAML namespace declaration: xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
        private string          _rootObject;
        private string          _startComment;
        private int             _indentStep;
        private int             _startIndent;
        private string          _fullNumberFormatString;
        private bool            _writeElementNames;
        private bool            _writeRootObjectResouceKey;
        private string          _rootElementKeyValue;
        private bool            _isResourceDictionary;
        private int             _maxDataTextLength;
        private bool            _useColorNames;
        private string          _defaultImageUriFormatString;
        private string          _nameFormatString;
        private bool            _useCanvasPositionForTranslateTransform;
        private bool            _writeTransformationsAsElement;

        public ResolveImagePathDelegate ResolveImagePath
        {
            get { return _resolveImagePath; }
            set { _resolveImagePath = value; }
        }

        public Dictionary<string, object> NamedObjects
        {
            get { return _namedObjects; }
            set { _namedObjects = value; }
        }
        
        /// <summary>
        /// This property is used for overriding the standard XAML namespace declaration.
        /// If this string is set to null or empty string, then no XmlNamespace is written to Xaml.
        /// </summary>
        public string XamlNamespace
        {
            get { return _xamlNamespace; }
            set { _xamlNamespace = value; }
        }
        
        /// <summary>
        /// The name of the root object that will be written to the XAML file.
        /// This can also be an empty string in which case a Canvas with the specified background will be created.
        /// This allows to set different root element then the one that is defined by an user.
        /// </summary>
        public string RootObject
        {
            get { return _rootObject; }
            set { _rootObject = value; }
        }

        /// <summary>
        /// The text that is written as a start comment
        /// </summary>
        public string StartComment
        {
            get { return _startComment; }
            set { _startComment = value; }
        }

        /// <summary>
        /// Number of spaces to indent increase to the internal tag
        /// </summary>
        public int IndentStep
        {
            get { return _indentStep; }
            set { _indentStep = value; }
        }

        /// <summary>
        /// Initial number of spaces to prepent each tag
        /// </summary>
        public int StartIndent
        {
            get { return _startIndent; }
            set { _startIndent = value; }
        }


        /// <summary>
        /// Gets or sets a number format string that will be used to format numbers (double or float).
        /// A null or empty value means that numbers are formatted without a format string.
        /// </summary>
        public string NumberFormatString
        {
            get { return _numberFormatString; }
            set
            {
                _numberFormatString = value;

                if (string.IsNullOrEmpty(_numberFormatString))
                    FullNumberFormatString = "{0}";
                else
                    FullNumberFormatString = "{0:" + _numberFormatString + "}";
            }
        }

        public string FullNumberFormatString
        {
            get { return _fullNumberFormatString; }
            private set { _fullNumberFormatString = value; }
        }


        /// <summary>
        /// Defines if Name attribute should be writen to all elements that have any Name
        /// </summary>
        public bool    WriteElementNames
        {
            get { return _writeElementNames; }
            set { _writeElementNames = value; }
        }


        /// <summary>
        /// Defines should the root object of the XAML file should get an attribute x:Key
        /// This is useful when saving resource dictionary
        /// </summary>
        public bool WriteRootObjectResouceKey
        {
            get { return _writeRootObjectResouceKey; }
            set { _writeRootObjectResouceKey = value; }
        }

        /// <summary>
        /// This is the string value that will be stored into the x:Key attribute for the root object.
        /// </summary>
        public string RootElementKeyValue
        {
            get { return _rootElementKeyValue; }
            set { _rootElementKeyValue = value; }
        }

        /// <summary>
        /// Defines if root (first) object is saved as ResourceDictionary or as a specified XAML element.
        /// </summary>
        public bool    IsResourceDictionary
        {
            get { return _isResourceDictionary; }
            set { _isResourceDictionary = value; }
        }

        /// <summary>
        /// Defines the maximum length of text data.
        /// The default value is 0 so no limit is set.
        /// </summary>
        public int MaxDataTextLength
        {
            get { return _maxDataTextLength; }
            set { _maxDataTextLength = value; }
        }

        /// <summary>
        /// If true there is a possibility that some color names will be used instead of hexadecimal strings.
        /// Only predefine colors names that are also known to WPF will be used
        /// (and color values will be tested that they exactly match the color that will be written).
        /// </summary>
        public bool    UseColorNames
        {
            get { return _useColorNames; }
            set { _useColorNames = value; }
        }


        public string DefaultImageUriFormatString
        {
            get { return _defaultImageUriFormatString; }
            set { _defaultImageUriFormatString = value; }
        }

        public string NameFormatString
        {
            get { return _nameFormatString; }
            set { _nameFormatString = value; }
        }


        public bool UseCanvasPositionForTranslateTransform
        {
            get { return _useCanvasPositionForTranslateTransform; }
            set { _useCanvasPositionForTranslateTransform = value; }
        }

        public bool WriteTransformationsAsElement
        {
            get { return _writeTransformationsAsElement; }
            set { _writeTransformationsAsElement = value; }
        }
        
        public BaseXamlWriterSettings()
        {
            NamedObjects     = new Dictionary<string, object>();

            XamlNamespace    = DefaultXamlNamespaceDeclaration;

            RootObject       = ""; // Empty string means that a Canvas will be used

            StartComment     = "";

            MaxDataTextLength = 0;

            UseColorNames    = true;
            IndentStep       = 4;
            WriteElementNames = true;

            UseCanvasPositionForTranslateTransform = true;
            
            WriteTransformationsAsElement = false;

            NumberFormatString      = "0.###"; // shows up to 3 decimal places - for example 15.2, 1.456
            DefaultImageUriFormatString = "image_{0}.{1}";
        }
    }
}
