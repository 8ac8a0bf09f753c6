/*
 * Decompresses a bit-packed stream of stored, fixed-table and dynamic-table blocks into bytes.
 * Inflater pulls bits through BitInput, reads a block header, then yields either raw stored bytes
 * or Huffman-decoded literals and back-references. Every byte it produces is also written to
 * OutputWindow, and back-references copy their bytes from that window. Work left over when the
 * caller's buffer fills, such as an unfinished match or unread stored bytes, is kept in fields so
 * the next Read call resumes it.
 */
using System;
using System.IO;

internal sealed class CodeTables
{
	internal HuffmanTree LiteralTree;

	internal HuffmanTree DistanceTree;
}

internal sealed class DeflateDecoder
{
	/// <summary>
	/// Decodes all of input into output in 81920-byte chunks, stopping when Read returns 0.
	/// </summary>
	public static void CopyStream(Stream input, Stream output)
	{
		byte[] buffer = new byte[81920];
		Inflater inflater = new Inflater(input);
		int count;
		while ((count = inflater.Read(buffer, 0, buffer.Length)) > 0)
		{
			output.Write(buffer, 0, count);
		}
	}

	public sealed class Inflater
	{
		private const int DynamicBlock = 1;

		private const int StoredBlock = 4;

		private const int FixedBlock = 6;

		private const int EndOfBlock = 256;

		private BitInput input;

		private CodeTables tables;

		/// <summary>
		/// Set from the header's first bit; once true, the next header request ends decoding.
		/// </summary>
		private bool finalBlock;

		private int storedRemaining;

		private long blockStart;

		private long blockEnd;

		private bool finished;

		/// <summary>
		/// Bytes of the current match not yet copied because the caller's buffer was full;
		/// CopyMatch resumes them on the next call.
		/// </summary>
		private int copyLength;

		private bool blockDone;

		private OutputWindow window = new OutputWindow(32769);

		private int blockType = -1;

		private int copyDistance = -1;

		public Inflater(Stream stream)
		{
			input = new BitInput(stream);
		}

		/// <summary>
		/// Fills buffer until count bytes are produced or the last block ends. A zero result from
		/// ReadBlockData means the current block is used up, so blockType is reset to -1 and the
		/// next pass reads a new header.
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
			if (finalBlock)
			{
				return false;
			}
			blockStart = input.Position;
			finalBlock = input.ReadBits(1) > 0;
			blockType = input.ReadBits(4);
			if (blockType == StoredBlock)
			{
				input.AlignToByte();
				// The 16-bit stored length is XORed with a constant before use.
				storedRemaining = input.ReadBits(16) ^ 21028;
				tables = null;
				// blockDone is true here so ReadBlockData skips the Huffman branch; stored blocks
				// end when storedRemaining reaches 0.
				blockDone = true;
			}
			else if (blockType == FixedBlock)
			{
				storedRemaining = 0;
				tables = FixedTables.FixedCodeTables;
				blockDone = false;
			}
			else if (blockType == DynamicBlock)
			{
				HuffmanCode[] literalCodes;
				HuffmanCode[] distanceCodes;
				ReadDynamicTables(input, out literalCodes, out distanceCodes);
				storedRemaining = 0;
				tables = FixedTables.CreateTables(literalCodes, distanceCodes);
				blockDone = false;
			}
			blockEnd = input.Position;
			return true;
		}

		private int ReadBlockData(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (blockType == StoredBlock)
			{
				if (storedRemaining > 0)
				{
					int length = Math.Min(count, storedRemaining);
					input.ReadBytes(buffer, offset, length);
					// Stored bytes also go into the window so later back-references can reach
					// them.
					window.Write(buffer, offset, length);
					storedRemaining -= length;
					offset += length;
				}
			}
			else if (!blockDone)
			{
				if (copyLength > 0)
				{
					CopyMatch(buffer, ref offset, ref count);
				}
				while (count > 0)
				{
					int symbol = DecodeSymbol(input, tables.LiteralTree);
					// Symbol 256 ends the block; the method then returns what it has, and the next
					// call returns 0.
					blockDone = symbol == EndOfBlock;
					if (blockDone)
					{
						break;
					}
					if (symbol < 256)
					{
						buffer[offset++] = (byte)symbol;
						window.WriteByte((byte)symbol);
						count--;
					}
					else if (symbol <= 285)
					{
						int length = DecodeLength(input, symbol);
						copyDistance = DecodeDistance(input, tables.DistanceTree);
						copyLength = length;
						CopyMatch(buffer, ref offset, ref count);
					}
				}
			}
			blockEnd = input.Position;
			return offset - start;
		}

		/// <summary>
		/// Copies up to count bytes of the pending match. When copyDistance is shorter than the
		/// length, the fetched chunk is repeated: distance 3 and length 7 give chunk "abc", copied
		/// twice in the loop and then once more for one byte, giving "abcabca". Each piece is also
		/// written to the window.
		/// </summary>
		private void CopyMatch(byte[] buffer, ref int offset, ref int count)
		{
			int length = Math.Min(copyLength, count);
			byte[] chunk = window.CopyFromWindow(copyDistance, Math.Min(length, copyDistance));
			count -= length;
			copyLength -= length;
			while (length > chunk.Length)
			{
				Array.Copy(chunk, 0, buffer, offset, chunk.Length);
				offset += chunk.Length;
				length -= chunk.Length;
				window.Write(chunk, 0, chunk.Length);
			}
			Array.Copy(chunk, 0, buffer, offset, length);
			offset += length;
			window.Write(chunk, 0, length);
		}

		/// <summary>
		/// Returns true only if all count bytes were decoded, and false if the data ended first.
		/// </summary>
		public bool SkipBytes(int count)
		{
			byte[] buffer = new byte[1024];
			int read;
			while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
			{
				count -= read;
			}
			return count <= 0;
		}

		public void Drain()
		{
			byte[] buffer = new byte[1024];
			while (Read(buffer, 0, 1024) > 0)
			{
			}
		}

		private static int DecodeSymbol(BitInput bits, HuffmanTree tree)
		{
			// Walks one bit per level; a 1 bit goes Right, a 0 bit goes Left.
			while (!tree.IsLeaf)
			{
				tree = bits.ReadBits(1) > 0 ? tree.Right : tree.Left;
			}
			return tree.Symbol;
		}

		private static int DecodeLength(BitInput bits, int symbol)
		{
			int baseLength;
			int extraBits;
			FixedTables.GetLengthBase(symbol, out baseLength, out extraBits);
			if (extraBits > 0)
			{
				return baseLength + bits.ReadBits(extraBits);
			}
			return baseLength;
		}

		private static int DecodeDistance(BitInput bits, HuffmanTree tree)
		{
			int code = DecodeSymbol(bits, tree);
			int baseDistance = FixedTables.DistanceBase[code];
			int extraBits = FixedTables.DistanceExtraBits[code];
			if (extraBits <= 0)
			{
				return baseDistance;
			}
			return baseDistance + bits.ReadBits(extraBits);
		}

		private void ReadDynamicTables(BitInput bits, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
		{
			// Header counts are stored with offsets: 5 bits plus 257 literal lengths, 5 bits plus
			// 1 distance length, 4 bits plus 4 code-length lengths.
			int literalCount = bits.ReadBits(5) + 257;
			int distanceCount = bits.ReadBits(5) + 1;
			int codeLengthCount = bits.ReadBits(4) + 4;
			int[] order = FixedTables.CodeLengthOrder;
			int[] codeLengths = new int[19];
			for (int i = 0; i < codeLengthCount; i++)
			{
				// Code-length lengths arrive in the order given by CodeLengthOrder; entries not
				// read stay 0.
				codeLengths[order[i]] = bits.ReadBits(3);
			}
			HuffmanTree codeLengthTree = FixedTables.BuildTree(FixedTables.CreateCodes(codeLengths));
			// Literal and distance lengths are read as one run, so repeat codes may cross from one
			// part into the other.
			int[] lengths = ReadCodeLengths(bits, codeLengthTree, literalCount + distanceCount);
			literalCodes = new HuffmanCode[literalCount];
			for (int i = 0; i < literalCount; i++)
			{
				literalCodes[i].Length = lengths[i];
			}
			FixedTables.AssignCodes(literalCodes);
			distanceCodes = new HuffmanCode[distanceCount];
			for (int i = 0; i < distanceCount; i++)
			{
				distanceCodes[i].Length = lengths[i + literalCount];
			}
			FixedTables.AssignCodes(distanceCodes);
		}

		private static int[] ReadCodeLengths(BitInput bits, HuffmanTree tree, int count)
		{
			int[] lengths = new int[count];
			for (int i = 0; i < count; i++)
			{
				int symbol = DecodeSymbol(bits, tree);
				if (symbol < 16)
				{
					lengths[i] = symbol;
				}
				else if (symbol == 16)
				{
					int repeat = bits.ReadBits(2) + 3;
					for (int j = 0; j < repeat; j++)
					{
						// Symbol 16 repeats the previous length 3 to 6 times; 17 and 18 skip 3 to
						// 10 or 11 to 138 entries, which stay 0 from the array's initial value.
						lengths[i + j] = lengths[i - 1];
					}
					i += repeat - 1;
				}
				else if (symbol == 17)
				{
					int zeros = bits.ReadBits(3) + 3;
					i += zeros - 1;
				}
				else if (symbol == 18)
				{
					int zeros = bits.ReadBits(7) + 11;
					i += zeros - 1;
				}
			}
			return lengths;
		}
	}

	/// <summary>
	/// Bits are consumed least significant first. bitBuffer holds bitCount fetched bits, of which
	/// bitOffset are already used, and Position counts bits consumed.
	/// </summary>
	private sealed class BitInput
	{
		private uint bitBuffer;

		private int bitOffset;

		private int bitCount;

		private Stream stream;

		internal long Position;

		internal BitInput(Stream stream)
		{
			this.stream = stream;
		}

		internal int ReadBits(int count)
		{
			Position += count;
			// Example: with 5 unused bits left, ReadBits(6) has needed 1, so one byte is fetched
			// at bit 8. bitOffset then reaches 9, and the buffer is shifted down.
			int needed = count - (bitCount - bitOffset);
			while (needed > 0)
			{
				// At end of stream ReadByte returns -1, and this checked conversion throws
				// OverflowException.
				bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
				bitCount += 8;
				needed -= 8;
			}
			int result = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);
			bitOffset += count;
			if (bitCount == bitOffset)
			{
				bitCount = bitOffset = 0;
				bitBuffer = 0u;
				return result;
			}
			if (bitOffset >= 8)
			{
				bitBuffer >>= bitOffset;
				bitCount -= bitOffset;
				bitOffset = 0;
			}
			return result;
		}

		/// <summary>
		/// Discards the unused bits of the partly read byte, so ReadBytes can read whole bytes
		/// straight from the stream.
		/// </summary>
		internal void AlignToByte()
		{
			if (bitCount != bitOffset)
			{
				Position += bitCount - bitOffset;
			}
			bitCount = bitOffset = 0;
			bitBuffer = 0u;
		}

		internal void ReadBytes(byte[] buffer, int offset, int count)
		{
			int read = stream.Read(buffer, offset, count);
			Position += read << 3;
		}
	}

	/// <summary>
	/// A circular buffer of recent output; position is the next slot to write.
	/// </summary>
	private sealed class OutputWindow
	{
		private byte[] buffer;

		private int position;

		internal int windowSize;

		internal long totalWritten;

		internal OutputWindow(int size)
		{
			windowSize = size;
			buffer = new byte[size];
		}

		internal void WriteByte(byte value)
		{
			buffer[position++] = value;
			if (position >= windowSize)
			{
				position = 0;
			}
			totalWritten++;
		}

		internal void Write(byte[] data, int offset, int count)
		{
			totalWritten += count;
			// Only the last windowSize bytes are kept, and writing restarts at 0.
			if (count >= windowSize)
			{
				Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
				position = 0;
				return;
			}
			if (position + count > windowSize)
			{
				int first = windowSize - position;
				int second = position + count - windowSize;
				Array.Copy(data, offset, buffer, position, first);
				Array.Copy(data, offset + first, buffer, 0, second);
				position = second;
				return;
			}
			Array.Copy(data, offset, buffer, position, count);
			position += count;
			if (position == windowSize)
			{
				position = 0;
			}
		}

		/// <summary>
		/// Copies length bytes starting distance bytes before position, wrapping when needed. With
		/// windowSize 10, position 2, distance 5 and length 4, tail is 3, so slots 7 to 9 are
		/// taken, then slot 0.
		/// </summary>
		internal byte[] CopyFromWindow(int distance, int length)
		{
			byte[] result = new byte[length];
			if (position >= distance)
			{
				Array.Copy(buffer, position - distance, result, 0, length);
				return result;
			}
			int tail = distance - position;
			if (tail < length)
			{
				Array.Copy(buffer, windowSize - tail, result, 0, tail);
				Array.Copy(buffer, 0, result, tail, length - tail);
			}
			else
			{
				Array.Copy(buffer, windowSize - tail, result, 0, length);
			}
			return result;
		}
	}
}

internal struct HuffmanCode
{
	public int Code;

	public int Length;
}
