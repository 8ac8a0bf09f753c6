using System;
using System.ServiceModel;
using System.Xml;

namespace Dorvodor.Hds.Shell.SoftwareServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.dorvodor.com/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SoftwareUpgrade : object, System.ComponentModel.INotifyPropertyChanged
    {
        private string nameField;

        private string versionField;

        private string downloadUrlField;

        private string marketingUrlField;

        private string messageField;

        private System.DateTime releaseDtField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
                this.RaisePropertyChanged("Version");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string DownloadUrl
        {
            get
            {
                return this.downloadUrlField;
            }
            set
            {
                this.downloadUrlField = value;
                this.RaisePropertyChanged("DownloadUrl");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string MarketingUrl
        {
            get
            {
                return this.marketingUrlField;
            }
            set
            {
                this.marketingUrlField = value;
                this.RaisePropertyChanged("MarketingUrl");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
                this.RaisePropertyChanged("Message");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
        public System.DateTime ReleaseDt
        {
            get
            {
                return this.releaseDtField;
            }
            set
            {
                this.releaseDtField = value;
                this.RaisePropertyChanged("ReleaseDt");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    }
}
