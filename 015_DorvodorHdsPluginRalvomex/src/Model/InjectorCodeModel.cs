/*
 * Holds one injector code entry as an observable object, so that views bound to it refresh when a
 * value changes. Every readable property stores its value through MvvmLight's Set, which changes
 * the field and raises PropertyChanged only when the new value differs from the old one. The
 * module reference can only be written.
 */
using GalaSoft.MvvmLight;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Ralvomex.Model
{
    public class InjectorCodeModel : ObservableObject
    {
        /// <summary>
        /// Stored through the write-only Module property and not read anywhere in this class.
        /// </summary>
        private IXvdsModule module;
        private int index;
        private int maxLength;
        private string description;
        private string injectorCode;
        private bool tag;
        /// <summary>
        /// Kept as free text rather than as an InjectorCodeStatus value.
        /// </summary>
        private string status;
        private string isc;
        private string pir;

        public InjectorCodeModel()
        {
        }

        /// <summary>
        /// Xvds module.
        /// </summary>
        public IXvdsModule Module
        {
            set { this.module = value; }
        }

        public int Index
        {
            get { return this.index; }
            set { this.Set(ref this.index, value); }
        }

        public int MaxLength
        {
            get { return this.maxLength; }
            set { this.Set(ref this.maxLength, value); }
        }

        public bool Tag
        {
            get { return this.tag; }
            set { this.Set(ref this.tag, value); }
        }

        public string Description
        {
            get { return this.description; }
            set { this.Set(ref this.description, value); }
        }

        public string Status
        {
            get { return this.status; }
            set { this.Set(ref this.status, value); }
        }

        public string InjectorCode
        {
            get { return this.injectorCode; }
            set { this.Set(ref this.injectorCode, value); }
        }

        public string Isc
        {
            get { return this.isc; }
            set { this.Set(ref this.isc, value); }
        }

        public string Pir
        {
            get { return this.pir; }
            set { this.Set(ref this.pir, value); }
        }
    }
}
