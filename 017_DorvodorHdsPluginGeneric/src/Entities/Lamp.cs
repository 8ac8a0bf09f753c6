/*
 * Holds one lamp's bindable state: its index, two datapoint ids, and its description, status and
 * image text. Each property raises change notification through MvvmLight's Set only when the value
 * differs.
 */
using Dorvodor.Hds.Common.Entities;
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace Dorvodor.Hds.Plugin.Generic.Entities
{
    public class Lamp : ObservableObject
    {
        /// <summary>
        /// This is a public field, not a property, so replacing the list raises no change
        /// notification. It starts empty.
        /// </summary>
        public List<EnumItem> LampEnum = new List<EnumItem>();

        /// <summary>
        /// Only the index is set at construction. The ids start at zero and the strings start as
        /// null.
        /// </summary>
        public Lamp(int index)
        {
            Index = index;
        }

        public int Index
        {
            get => index;
            set => Set(ref index, value);
        }

        public uint VdsidECU
        {
            get => vdsidECU;
            set => Set(ref vdsidECU, value);
        }

        public uint VdsidStatus
        {
            get => vdsidStatus;
            set => Set(ref vdsidStatus, value);
        }

        public string? Description
        {
            get => description;
            set => Set(ref description, value);
        }

        public string? Status
        {
            get => status;
            set => Set(ref status, value);
        }

        public string? LampImage
        {
            get => lampImage;
            set => Set(ref lampImage, value);
        }

        private int index; // lamp number
        private uint vdsidECU;
        private uint vdsidStatus;
        private string? description;
        private string? status;
        private string? lampImage;
    }
}
