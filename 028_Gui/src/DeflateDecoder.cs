/*
 * Decompresses a Huffman and back-reference block stream into plain bytes. CopyInflated pumps an
 * Inflater into an output stream. The Inflater reads each block header through BitReader, then
 * either copies stored bytes raw or decodes Huffman symbols with trees from DeflateTables. It
 * writes every output byte to SlidingWindow so that later back-references can copy from it. State
 * carries across Read calls: a block or a match left half-done when the caller's buffer fills
 * resumes on the next call. Stored data bypasses the bit buffer, so it is byte-aligned first.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder
{
    /// <summary>
    /// Pumps the inflater in 81920-byte pieces until Read returns 0, which happens once the block
    /// flagged last is spent. Running out of input in the middle of a code throws from
    /// BitReader.ReadBits.
    /// </summary>
    public static void CopyInflated(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        DeflateDecoder.Inflater inflater = new DeflateDecoder.Inflater(input);
        while (true)
        {
            int read = inflater.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            output.Write(buffer, 0, read);
        }
    }

    public sealed class Inflater
    {
        /// <summary>
        /// These are values of the 4-bit block-type field. They select stored bytes, prebuilt
        /// tables (DeflateTables.bei), or tables read from the stream itself.
        /// </summary>
        private const int StoredBlock = 12;
        private const int FixedBlock = 10;
        private const int DynamicBlock = 9;

        private BitReader input;
        /// <summary>
        /// Holds the last 32769 output bytes. Both stored and Huffman output go into it, because
        /// later matches may reach into either.
        /// </summary>
        private SlidingWindow window = new SlidingWindow(32768 + 1);
        /// <summary>
        /// A value of -1 means no block is open, so Read fetches the next header.
        /// </summary>
        private int blockType = -1;
        /// <summary>
        /// Together with matchRemaining, this keeps a back-reference that the caller's buffer cut
        /// short, so the next Read can finish it.
        /// </summary>
        private int matchDistance = -1;
        private HuffmanTables tables;
        private bool lastBlock;
        private int storedRemaining;
        /// <summary>
        /// Record the bit position at the start of the current header and after the most recent
        /// header or data read.
        /// </summary>
        private long blockStartBits;
        private long blockEndBits;
        private bool finished;
        private int matchRemaining;
        /// <summary>
        /// Set when code 256 is decoded, or set at once for a stored block, whose end is tracked by
        /// storedRemaining instead.
        /// </summary>
        private bool endOfBlock;

        public Inflater(Stream input)
        {
            this.input = new BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes, crossing block boundaries as needed. A ReadBlockData result of
        /// 0 means the current block is spent, so blockType is reset to force a new header. It
        /// returns fewer than count bytes only when the last block is done, and 0 from then on.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only after the block flagged last has been read,
                // which ends the stream.
                while (blockType < 0 && !finished)
                {
                    finished = !ReadBlockHeader();
                }
                if (finished)
                {
                    break;
                }
                int read = ReadBlockData(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    blockType = -1;
                }
            }
            return total;
        }

        private bool ReadBlockHeader()
        {
            if (lastBlock)
            {
                return false;
            }
            blockStartBits = input.TotalBits;
            // The header is 1 bit flagging the last block, then 4 bits giving the type, both read
            // least significant bit first.
            lastBlock = input.ReadBits(1) > 0;
            blockType = input.ReadBits(4);
            if (blockType == StoredBlock)
            {
                // Stored data starts on a byte boundary. The 16-bit field XORed with 0x8E00 gives
                // the byte count; for example, 0x8E10 gives 16. That 16-bit read empties
                // BitReader's buffer, so ReadInto can take bytes straight from the stream.
                input.AlignToByte();
                storedRemaining = input.ReadBits(16) ^ 0x8E00;
                tables = null;
                endOfBlock = true;
            }
            else if (blockType == FixedBlock)
            {
                storedRemaining = 0;
                tables = DeflateTables.bei;
                endOfBlock = false;
            }
            else if (blockType == DynamicBlock)
            {
                HuffmanEntry[] literals;
                HuffmanEntry[] distances;
                // A dynamic block carries its own code lengths ahead of its symbols.
                ReadDynamicTables(input, out literals, out distances);
                storedRemaining = 0;
                tables = DeflateTables.beo(literals, distances);
                endOfBlock = false;
            }
            blockEndBits = input.TotalBits;
            return true;
        }

        /// <summary>
        /// Returns how many bytes it put into buffer; 0 means the block has nothing left. A stored
        /// block copies raw bytes. A Huffman block first finishes any pending match, then decodes
        /// symbols until the buffer is full or code 256 ends the block.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (blockType == StoredBlock)
            {
                if (storedRemaining > 0)
                {
                    int length = Math.Min(count, storedRemaining);
                    input.ReadInto(buffer, offset, length);
                    window.WriteBlock(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!endOfBlock)
            {
                if (matchRemaining > 0)
                {
                    CopyMatch(buffer, ref offset, ref count);
                }
                if (count > 0)
                {
                    do
                    {
                        // Codes 0–255 are literal bytes, 256 ends the block, and 257–285 start a
                        // length/distance match.
                        int symbol = DecodeSymbol(input, tables.bfm);
                        endOfBlock = symbol == 256;
                        if (endOfBlock)
                        {
                            break;
                        }
                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            count -= 1;
                            continue;
                        }
                        if (symbol <= 285)
                        {
                            int length = ReadLength(input, symbol);
                            matchDistance = ReadDistance(input, tables.bfn);
                            // A distance must fall inside both the window and the output produced
                            // so far. For example, distance 10 after only 6 output bytes throws.
                            if (matchDistance < 1 || matchDistance > window.WindowSize || matchDistance > window.TotalWritten)
                            {
                                throw new InvalidDataException("Invalid back-reference distance.");
                            }
                            matchRemaining = length;
                            // CopyMatch may stop short when count runs out, and matchRemaining
                            // carries the rest to the next call.
                            CopyMatch(buffer, ref offset, ref count);
                        }
                    }
                    while (count > 0);
                }
            }
            blockEndBits = input.TotalBits;
            return offset - start;
        }

        /// <summary>
        /// Copies min(matchRemaining, count) bytes. When a match is longer than its distance, the
        /// source overlaps the bytes being written, so the last distance bytes are fetched once and
        /// repeated. For example, distance 2 and length 5 over "ab" writes ab, ab, then a, giving
        /// ababa. Each piece also goes into the window, so a resumed match reads the bytes just
        /// copied.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(matchRemaining, count);
            byte[] chunk = window.ReadFromWindow(matchDistance, Math.Min(length, matchDistance));
            count = count - length;
            matchRemaining -= length;
            while (length > chunk.Length)
            {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset += chunk.Length;
                length -= chunk.Length;
                window.WriteBlock(chunk, 0, chunk.Length);
            }
            Array.Copy(chunk, 0, buffer, offset, length);
            offset += length;
            window.WriteBlock(chunk, 0, length);
        }

        /// <summary>
        /// Decodes and discards count bytes in steps of up to 1024. Returns true when all were
        /// skipped and false when the stream ended first; a count of 0 or less returns true at
        /// once.
        /// </summary>
        public bool SkipBytes(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards everything left, which leaves the reader past the final block.
        /// </summary>
        public void Drain()
        {
            byte[] buffer = new byte[1024];
            while (Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks the tree one bit at a time, taking bfl on 1 and bfk on 0, until it reaches a node
        /// with bfi set, then returns that node's bfj.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.bfi)
            {
                node = reader.ReadBits(1) > 0 ? node.bfl : node.bfk;
            }
            return node.bfj;
        }

        /// <summary>
        /// Turns a length code into a match length. DeflateTables.beo gives the code's base and
        /// extra-bit count, and the extra bits, read right after the code, are added to the base.
        /// </summary>
        private static int ReadLength(BitReader reader, int symbol)
        {
            int baseValue;
            int extraBits;
            DeflateTables.beo(symbol, out baseValue, out extraBits);
            if (extraBits > 0)
            {
                return baseValue + reader.ReadBits(extraBits);
            }
            return baseValue;
        }

        /// <summary>
        /// Decodes a distance code with the block's distance tree. It then adds extra bits to the
        /// base from bem, with the bit count taken from ben at the same index.
        /// </summary>
        private static int ReadDistance(BitReader reader, HuffmanNode node)
        {
            int code = DecodeSymbol(reader, node);
            int baseValue = DeflateTables.bem[code];
            int extraBits = DeflateTables.ben[code];
            if (extraBits <= 0)
            {
                return baseValue;
            }
            return baseValue + reader.ReadBits(extraBits);
        }

        /// <summary>
        /// Reads the counts, then the code-length code, then the lengths of both alphabets in one
        /// run, so repeat codes may span from literals into distances. For example, fields 29, 1
        /// and 14 give 286 literal codes, 2 distance codes and 18 code-length entries.
        /// </summary>
        private void ReadDynamicTables(BitReader reader, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = DeflateTables.bej;
            int[] codeLengths = new int[19];
            // Code-length entries arrive in the order given by DeflateTables.bej; entries that are
            // not sent stay 0.
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }
            HuffmanNode codeTree = DeflateTables.dnr(DeflateTables.beo(codeLengths));
            int[] lengths = ReadCodeLengths(reader, codeTree, literalCount + distanceCount);
            literals = new HuffmanEntry[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literals[i].Length = lengths[i];
            }
            DeflateTables.beo(literals);
            distances = new HuffmanEntry[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distances[i].Length = lengths[i + literalCount];
            }
            DeflateTables.beo(distances);
        }

        /// <summary>
        /// Symbols 0–15 are lengths as they stand. 16 repeats the previous length 3–6 times. 17 and
        /// 18 skip 3–10 and 11–138 entries, which stay 0 because a new array starts zeroed. For
        /// example, 16 with extra bits 2 sets 5 entries to the prior length.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
        {
            int[] lengths = new int[count];
            for (int i = 0; i < count; i++)
            {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = reader.ReadBits(2) + 3;
                    // A repeat needs a previous length and must fit within count.
                    if (i == 0 || i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    // Moves i to the last filled entry, so the loop's i++ steps past it.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int zeros = reader.ReadBits(3) + 3;
                    i += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    i += zeros - 1;
                }
            }
            return lengths;
        }
    }

    /// <summary>
    /// Reads bits least significant bit first from a stream. bits holds loaded bytes up to
    /// bitCount, and bitPosition counts the bits already used. TotalBits counts every bit used or
    /// skipped.
    /// </summary>
    private sealed class BitReader
    {
        private uint bits;
        private int bitPosition;
        private int bitCount;
        private Stream stream;
        internal long TotalBits;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Loads whole bytes until count bits are available, takes the low count bits above
        /// bitPosition, then shifts out the used bytes. Fewer than 8 bits remain after each call,
        /// so a 16-bit read fits the 32-bit buffer. At end of stream ReadByte returns -1, and the
        /// checked cast throws OverflowException.
        /// </summary>
        internal int ReadBits(int count)
        {
            TotalBits += count;
            for (int missing = count - (bitCount - bitPosition); missing > 0; missing -= 8)
            {
                bits |= (checked((uint)(stream.ReadByte()))) << bitCount;
                bitCount += 8;
            }

            int value = (int)(bits >> bitPosition) & ((1 << count) - 1);

            bitPosition += count;

            if (bitCount == bitPosition)
            {
                bitCount = (bitPosition = 0);
                bits = 0u;
                return value;
            }

            if (bitPosition >= 8)
            {
                bits >>= bitPosition;
                bitCount -= bitPosition;
                bitPosition = 0;
            }

            return value;
        }

        /// <summary>
        /// Drops the unused rest of the loaded byte and counts it in TotalBits, so the next read
        /// starts on a byte boundary.
        /// </summary>
        internal void AlignToByte()
        {
            if (bitCount != bitPosition)
            {
                TotalBits += bitCount - bitPosition;
            }

            bitCount = (bitPosition = 0);
            bits = 0u;
        }

        /// <summary>
        /// Reads straight from the stream, bypassing the bit buffer, so it expects that buffer to
        /// be empty, as it is after a stored block's header.
        /// </summary>
        internal void ReadInto(byte[] buffer, int offset, int count)
        {
            int read = stream.Read(buffer, offset, count);
            TotalBits += (read << 3);
        }
    }

    /// <summary>
    /// Circular buffer of recent output. position is the next slot to write, and TotalWritten
    /// counts every byte ever written, which limits valid distances early in the stream.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] buffer;
        private int position;
        internal int WindowSize;
        internal long TotalWritten;

        internal SlidingWindow(int size)
        {
            WindowSize = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            buffer[position++] = value;
            if (position >= WindowSize)
            {
                position = 0;
            }

            TotalWritten++;
        }

        /// <summary>
        /// A block at least as large as the window keeps only its last WindowSize bytes. A block
        /// that runs past the end is split, with the rest wrapping to index 0.
        /// </summary>
        internal void WriteBlock(byte[] data, int offset, int count)
        {
            TotalWritten += count;
            if (count >= WindowSize)
            {
                Array.Copy(data, offset + count - WindowSize, buffer, 0, WindowSize);
                position = 0;
                return;
            }
            if (position + count > WindowSize)
            {
                int first = WindowSize - position;
                int rest = position + count - WindowSize;
                Array.Copy(data, offset, buffer, position, first);
                Array.Copy(data, offset + first, buffer, 0, rest);
                position = rest;
                return;
            }

            Array.Copy(data, offset, buffer, position, count);
            position += count;
            if (position == WindowSize)
            {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes before position, wrapping past index 0 to
        /// the buffer's end. For example, with position 3, distance 5 and length 4, 2 bytes come
        /// from the end and 2 from the start.
        /// </summary>
        internal byte[] ReadFromWindow(int distance, int length)
        {
            byte[] result = new byte[length];
            if (position >= distance)
            {
                Array.Copy(buffer, position - distance, result, 0, length);
                return result;
            }
            int wrapped = distance - position;
            if (wrapped < length)
            {
                Array.Copy(buffer, WindowSize - wrapped, result, 0, wrapped);
                Array.Copy(buffer, 0, result, wrapped, length - wrapped);
                return result;
            }
            Array.Copy(buffer, WindowSize - wrapped, result, 0, length);
            return result;
        }
    }
}
