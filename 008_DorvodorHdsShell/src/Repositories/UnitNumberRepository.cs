/*
 * Keeps a VIN-to-unit-number map in memory. The map is read once in the constructor, and the whole
 * file is rewritten on each SetUnitNumber.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dorvodor.Hds.Shell.Repositories
{
	public partial class UnitNumberRepository : IUnitNumberRepository
	{
		private readonly byte[] key;

		private Dictionary<string, string> unitNumbers;

		private string filePath;

		/// <summary>
		/// The unit numbers kept in a file, one "VIN TAB unit number" line each, its bytes XOR'd with the key.
		/// </summary>
		public UnitNumberRepository(string filePath, byte[] key)
		{
			this.filePath = filePath;
			this.key = key;
			// Lines without exactly one tab are dropped; a VIN that appears twice makes
			// ToDictionary throw.
			unitNumbers = File.Exists(filePath)
				? Encoding.UTF8.GetString(Xor(File.ReadAllBytes(filePath))).Split('\n').Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}

		/// <summary>
		/// A null VIN returns null instead of reaching TryGetValue, which would throw.
		/// </summary>
		public string GetUnitNumber(string vin) => vin != null && unitNumbers.TryGetValue(vin, out var unitNumber) ? unitNumber : null;

		public void SetUnitNumber(string vin, string unitNumber)
		{
			unitNumbers[vin] = unitNumber;
			// The folder is created first, because WriteAllBytes fails when it is missing.
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
			File.WriteAllBytes(filePath, Xor(Encoding.UTF8.GetBytes(string.Join("\n", unitNumbers.Select(p => p.Key + "\t" + p.Value)))));
		}

		/// <summary>
		/// The key repeats: with a 3-byte key, data byte 4 is XORed with key[1]. Applying the XOR
		/// twice restores the data, so the same method both reads and writes the file.
		/// </summary>
		private byte[] Xor(byte[] data) => data.Select((b, i) => (byte)(b ^ key[i % key.Length])).ToArray();
	}
}
