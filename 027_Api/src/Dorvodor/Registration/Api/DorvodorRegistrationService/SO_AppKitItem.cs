using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.DorvodorRegistrationService
{
    [Serializable]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "SO_AppKitItem", Namespace = "http://schemas.datacontract.org/2004/07/URS.Models")]
    internal sealed class SO_AppKitItem : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private string AccessKeyField;

        [OptionalField]
        private string KitProductKeyField;

        [OptionalField]
        private string ProductKeyField;

        private PropertyChangedEventHandler PropertyChanged;

        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        [DataMember]
        internal string AccessKey
        {
            get { return this.AccessKeyField; }
            set
            {
                if (!object.ReferenceEquals(this.AccessKeyField, value))
                {
                    this.AccessKeyField = value;
                    this.RaisePropertyChanged("AccessKey");
                }
            }
        }

        [DataMember]
        internal string KitProductKey
        {
            get { return this.KitProductKeyField; }
            set
            {
                if (!object.ReferenceEquals(this.KitProductKeyField, value))
                {
                    this.KitProductKeyField = value;
                    this.RaisePropertyChanged("KitProductKey");
                }
            }
        }

        [DataMember]
        internal string ProductKey
        {
            get { return this.ProductKeyField; }
            set
            {
                if (!object.ReferenceEquals(this.ProductKeyField, value))
                {
                    this.ProductKeyField = value;
                    this.RaisePropertyChanged("ProductKey");
                }
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { this.PropertyChanged += value; }
            remove { this.PropertyChanged -= value; }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
