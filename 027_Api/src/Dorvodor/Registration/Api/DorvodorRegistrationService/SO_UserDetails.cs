using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Dorvodor.Registration.Api.DorvodorRegistrationService
{
    [Serializable]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "SO_UserDetails", Namespace = "http://schemas.datacontract.org/2004/07/URS.Models")]
    internal sealed class SO_UserDetails : SO_OrgDetails
    {
        [OptionalField]
        private string EmailField;

        [OptionalField]
        private string FullNameField;

        [OptionalField]
        private string UserPhoneField;

        [OptionalField]
        private string UsernameField;

        [DataMember]
        internal string Email
        {
            get { return this.EmailField; }
            set
            {
                if (!object.ReferenceEquals(this.EmailField, value))
                {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }

        [DataMember]
        internal string FullName
        {
            get { return this.FullNameField; }
            set
            {
                if (!object.ReferenceEquals(this.FullNameField, value))
                {
                    this.FullNameField = value;
                    this.RaisePropertyChanged("FullName");
                }
            }
        }

        [DataMember]
        internal string UserPhone
        {
            get { return this.UserPhoneField; }
            set
            {
                if (!object.ReferenceEquals(this.UserPhoneField, value))
                {
                    this.UserPhoneField = value;
                    this.RaisePropertyChanged("UserPhone");
                }
            }
        }

        [DataMember]
        internal string Username
        {
            get { return this.UsernameField; }
            set
            {
                if (!object.ReferenceEquals(this.UsernameField, value))
                {
                    this.UsernameField = value;
                    this.RaisePropertyChanged("Username");
                }
            }
        }
    }
}
