using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.DorvodorRegistrationService
{
    [Serializable]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "SO_OrgDetails", Namespace = "http://schemas.datacontract.org/2004/07/URS.Models")]
    [KnownType(typeof(SO_UserDetails))]
    internal class SO_OrgDetails : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private string Address1Field;

        [OptionalField]
        private string Address2Field;

        [OptionalField]
        private string CityField;

        [OptionalField]
        private string CountryField;

        [OptionalField]
        private string CountryCodeField;

        [OptionalField]
        private int ErrorCodeField;

        [OptionalField]
        private string OrgNameField;

        [OptionalField]
        private string OrgPhoneField;

        [OptionalField]
        private string OrgReferenceField;

        [OptionalField]
        private string PostalCodeField;

        [OptionalField]
        private string RegionField;

        private PropertyChangedEventHandler PropertyChanged;

        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        [DataMember]
        internal string Address1
        {
            get { return this.Address1Field; }
            set
            {
                if (!object.ReferenceEquals(this.Address1Field, value))
                {
                    this.Address1Field = value;
                    this.RaisePropertyChanged("Address1");
                }
            }
        }

        [DataMember]
        internal string Address2
        {
            get { return this.Address2Field; }
            set
            {
                if (!object.ReferenceEquals(this.Address2Field, value))
                {
                    this.Address2Field = value;
                    this.RaisePropertyChanged("Address2");
                }
            }
        }

        [DataMember]
        internal string City
        {
            get { return this.CityField; }
            set
            {
                if (!object.ReferenceEquals(this.CityField, value))
                {
                    this.CityField = value;
                    this.RaisePropertyChanged("City");
                }
            }
        }

        [DataMember]
        internal string Country
        {
            get { return this.CountryField; }
            set
            {
                if (!object.ReferenceEquals(this.CountryField, value))
                {
                    this.CountryField = value;
                    this.RaisePropertyChanged("Country");
                }
            }
        }

        [DataMember]
        internal string CountryCode
        {
            get { return this.CountryCodeField; }
            set
            {
                if (!object.ReferenceEquals(this.CountryCodeField, value))
                {
                    this.CountryCodeField = value;
                    this.RaisePropertyChanged("CountryCode");
                }
            }
        }

        [DataMember]
        internal int ErrorCode
        {
            get { return this.ErrorCodeField; }
            set
            {
                if (!this.ErrorCodeField.Equals(value))
                {
                    this.ErrorCodeField = value;
                    this.RaisePropertyChanged("ErrorCode");
                }
            }
        }

        [DataMember]
        internal string OrgName
        {
            get { return this.OrgNameField; }
            set
            {
                if (!object.ReferenceEquals(this.OrgNameField, value))
                {
                    this.OrgNameField = value;
                    this.RaisePropertyChanged("OrgName");
                }
            }
        }

        [DataMember]
        internal string OrgPhone
        {
            get { return this.OrgPhoneField; }
            set
            {
                if (!object.ReferenceEquals(this.OrgPhoneField, value))
                {
                    this.OrgPhoneField = value;
                    this.RaisePropertyChanged("OrgPhone");
                }
            }
        }

        [DataMember]
        internal string OrgReference
        {
            get { return this.OrgReferenceField; }
            set
            {
                if (!object.ReferenceEquals(this.OrgReferenceField, value))
                {
                    this.OrgReferenceField = value;
                    this.RaisePropertyChanged("OrgReference");
                }
            }
        }

        [DataMember]
        internal string PostalCode
        {
            get { return this.PostalCodeField; }
            set
            {
                if (!object.ReferenceEquals(this.PostalCodeField, value))
                {
                    this.PostalCodeField = value;
                    this.RaisePropertyChanged("PostalCode");
                }
            }
        }

        [DataMember]
        internal string Region
        {
            get { return this.RegionField; }
            set
            {
                if (!object.ReferenceEquals(this.RegionField, value))
                {
                    this.RegionField = value;
                    this.RaisePropertyChanged("Region");
                }
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { this.PropertyChanged += value; }
            remove { this.PropertyChanged -= value; }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
