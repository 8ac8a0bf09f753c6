using System;
using System.Collections.Generic;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// One controller found by the engine's scan. The engine hands it over as a record of
    /// RecordSize bytes: ints and shorts little-endian, then zero-terminated ASCII fields.
    /// </summary>
    [Serializable]
    public class AutoIdItem
    {
        public const int RecordSize = 3176;

        public AutoIdItem()
        {
            Children = new List<AutoIdItem>();
        }

        public AutoIdItem(byte[] record) : this()
        {
            Id = BitConverter.ToInt32(record, 0);
            EcuId = BitConverter.ToInt32(record, 4);
            ProtocolType = (Protocol)BitConverter.ToInt16(record, 8);
            AdapterType = BitConverter.ToInt16(record, 10);
            ModuleVariant = BitConverter.ToInt16(record, 12);
            ModuleAddress = BitConverter.ToInt16(record, 14);
            AdapterAuxBoard = BitConverter.ToInt16(record, 16);
            IsRequired = record[18] != 0;
            LongName = Text(record, 32, 256);
            ShortName = Text(record, 288, 64);
            ApplicationName = Text(record, 352, 256);
            EcuName = Text(record, 608, 64);
            Vin = Text(record, 672, 32);
            AssociatedMake = Text(record, 704, 64);
            AdditionalConfiguration = Text(record, 768, 256);
            Description = Text(record, 1024, 256);
        }

        public int Id { get; set; }
        public int EcuId { get; set; }
        public Protocol ProtocolType { get; set; }
        public short AdapterType { get; set; }
        public short ModuleVariant { get; set; }
        public short ModuleAddress { get; set; }
        public short AdapterAuxBoard { get; set; }
        public bool IsRequired { get; set; }
        public string LongName { get; set; }
        public string ShortName { get; set; }
        public string ApplicationName { get; set; }
        public string EcuName { get; set; }
        public string Vin { get; set; }
        public string AssociatedMake { get; set; }
        public string AdditionalConfiguration { get; set; }
        public string Description { get; set; }
        public bool IsOemSpecific { get; set; }
        public bool IsPlayback { get; set; }
        public bool IsSelected { get; set; }
        public List<AutoIdItem> Children { get; set; }

        private static string Text(byte[] record, int offset, int length)
        {
            int end = Array.IndexOf<byte>(record, 0, offset, length);
            return Encoding.ASCII.GetString(record, offset, (end < 0 ? offset + length : end) - offset);
        }
    }
}
