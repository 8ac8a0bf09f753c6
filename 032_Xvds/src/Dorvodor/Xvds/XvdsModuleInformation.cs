/*
 * Wraps one fixed-size byte buffer and exposes typed views over it, so the whole record can travel
 * as raw bytes while callers read and write its fields by name. Each property works on its field
 * at an offset obtained from EmbeddedData.GetInt, using the integer readers and byte converters
 * for numbers and ASCII conversion for text. No property keeps its own copy of a value: every
 * getter decodes from the buffer and every setter writes into it, so the buffer is the only state.
 */
namespace Dorvodor.Xvds
{
    public class XvdsModuleInformation
    {
        /// <summary>
        /// The backing record; it is allocated once in the constructor and never replaced.
        /// </summary>
        private byte[] _Data;

        public XvdsModuleInformation()
        {
            // A new array starts zero-filled, so numeric fields read as zero until they are set;
            // every field offset plus its length must fit inside this size.
            _Data = new byte[EmbeddedData.GetInt(61)];
        }

        /// <summary>
        /// Returns the buffer itself, not a copy, so bytes a caller changes through it show up in
        /// every property, and property writes show up in the array the caller holds.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return _Data;
            }
        }
        /// <summary>
        /// A four-byte unsigned field; the getter and the setter use the same offset index, so a
        /// value written here reads back unchanged as long as no other field's write overlaps it.
        /// </summary>
        public uint BusSpeed
        {
            get
            {
                return UInt32Reader.Read(_Data, EmbeddedData.GetInt(1));
            }
            set
            {
                ByteWriter.Write(UInt32ToBytes.Convert(value), _Data, EmbeddedData.GetInt(1));
            }
        }

        /// <summary>
        /// Each short property reads and writes its two-byte field at a single offset index shared
        /// by its getter and setter.
        /// </summary>
        public short Protocol
        {
            get
            {
                return Int16Reader.Read(_Data, EmbeddedData.GetInt(16));
            }
            set
            {
                ByteWriter.Write(Int16ToBytes.Convert(value), _Data, EmbeddedData.GetInt(16));
            }
        }

        public short EcuAddress
        {
            get 
            { 
                return Int16Reader.Read(_Data, EmbeddedData.GetInt(48)); 
            }
            set 
            {
                ByteWriter.Write(Int16ToBytes.Convert(value), _Data, EmbeddedData.GetInt(48)); 
            }
        }

        public short Channel
        {
            get
            {
                return Int16Reader.Read(_Data, EmbeddedData.GetInt(31));
            }
            set
            {
                ByteWriter.Write(Int16ToBytes.Convert(value), _Data, EmbeddedData.GetInt(31));
            }
        }

        public short CanHeaderType
        {
            get
            {
                return Int16Reader.Read(_Data, EmbeddedData.GetInt(15));
            }
            set
            {
                ByteWriter.Write(Int16ToBytes.Convert(value), _Data, EmbeddedData.GetInt(15));
            }
        }

        /// <summary>
        /// A four-byte signed field, handled the same way as BusSpeed but read and written through
        /// the Int32 helpers.
        /// </summary>
        public int ModuleId
        {
            get
            {
                return Int32Reader.Read(_Data, EmbeddedData.GetInt(46));
            }
            set
            {
                ByteWriter.Write(Int32ToBytes.Convert(value), _Data, EmbeddedData.GetInt(46));
            }
        }

        public short ScanMode
        {
            get
            {
                return Int16Reader.Read(_Data, EmbeddedData.GetInt(19));
            }
            set
            {
                ByteWriter.Write(Int16ToBytes.Convert(value), _Data, EmbeddedData.GetInt(19));
            }
        }

        public short Rp1210DeviceId
        {
            get
            {
                return Int16Reader.Read(_Data, EmbeddedData.GetInt(17));
            }
            set
            {
                ByteWriter.Write(Int16ToBytes.Convert(value), _Data, EmbeddedData.GetInt(17));
            }
        }

        /// <summary>
        /// Text fields hold ASCII bytes in a slot that starts at the first GetInt offset and has
        /// the second GetInt length. The getter decodes the whole slot and trims it with a char
        /// array, which new char[] fills with '\0', so trailing padding left by shorter values is
        /// removed.
        /// </summary>
        public string Rp1210DiscoveryString
        {
            get
            {
                return TrimmedByteString.Trim(ByteSlicer.GetString(AsciiEncoding.Get(), _Data, EmbeddedData.GetInt(7), EmbeddedData.GetInt(12)), new char[EmbeddedData.GetInt(3)]);
            }
            set
            {
                // A null value writes a zero-filled buffer of the slot length, which clears the
                // field. Otherwise, the ASCII bytes of the value are copied with a byte count that
                // ByteCountFinder works out against the slot length.
                byte[] buffer = (value != null) ? ByteCopier.Copy(AsciiEncoding.Get(), StringToAsciiBytes.Convert(value), EmbeddedData.GetInt(1), ByteCountFinder.Find(StringToEncodedBytes.Convert(value), EmbeddedData.GetInt(12))) : new byte[EmbeddedData.GetInt(12)];
                ByteWriter.Write(buffer, _Data, EmbeddedData.GetInt(7));
            }
        }
        /// <summary>
        /// Uses the same slot handling as Rp1210DiscoveryString, with its own offset index and
        /// length index.
        /// </summary>
        public string ReceivedMake
        {
            get
            {
                return TrimmedByteString.Trim(ByteSlicer.GetString(AsciiEncoding.Get(), _Data, EmbeddedData.GetInt(62), EmbeddedData.GetInt(19)), new char[EmbeddedData.GetInt(3)]);
            }
            set
            {
                byte[] buffer = (value != null) ? ByteCopier.Copy(AsciiEncoding.Get(), StringToAsciiBytes.Convert(value), EmbeddedData.GetInt(1), ByteCountFinder.Find(StringToEncodedBytes.Convert(value), EmbeddedData.GetInt(19))) : new byte[EmbeddedData.GetInt(19)];
                ByteWriter.Write(buffer, _Data, EmbeddedData.GetInt(62));
            }
        }

        public string ReceivedModel
        {
            get
            {
                return TrimmedByteString.Trim(ByteSlicer.GetString(AsciiEncoding.Get(), _Data, EmbeddedData.GetInt(63), EmbeddedData.GetInt(4)), new char[EmbeddedData.GetInt(3)]);
            }
            set
            {
                byte[] buffer = (value != null) ? ByteCopier.Copy(AsciiEncoding.Get(), StringToAsciiBytes.Convert(value), EmbeddedData.GetInt(1), ByteCountFinder.Find(StringToEncodedBytes.Convert(value), EmbeddedData.GetInt(4))) : new byte[EmbeddedData.GetInt(4)];
                ByteWriter.Write(buffer, _Data, EmbeddedData.GetInt(63));
            }
        }

        /// <summary>
        /// Uses the same length index as ReceivedModel but a different offset, so the two fields
        /// occupy slots of equal size.
        /// </summary>
        public string ReceivedSerialNumber
        {
            get
            {
                return TrimmedByteString.Trim(ByteSlicer.GetString(AsciiEncoding.Get(), _Data, EmbeddedData.GetInt(64), EmbeddedData.GetInt(4)), new char[EmbeddedData.GetInt(3)]);
            }
            set
            {
                byte[] buffer = (value != null) ? ByteCopier.Copy(AsciiEncoding.Get(), StringToAsciiBytes.Convert(value), EmbeddedData.GetInt(1), ByteCountFinder.Find(StringToEncodedBytes.Convert(value), EmbeddedData.GetInt(4))) : new byte[EmbeddedData.GetInt(4)];
                ByteWriter.Write(buffer, _Data, EmbeddedData.GetInt(64));
            }
        }

        /// <summary>
        /// A four-byte signed field read and written through the Int32 helpers at its own offset
        /// index.
        /// </summary>
        public int ProductId
        {
            get
            {
                return Int32Reader.Read(_Data, EmbeddedData.GetInt(65));
            }
            set
            {
                ByteWriter.Write(Int32ToBytes.Convert(value), _Data, EmbeddedData.GetInt(65));
            }
        }
    }
}
