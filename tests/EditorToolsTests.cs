/*
 * Each test gets its own temporary project folder: the constructor creates Assets/!EditorFiles in
 * it and points Application.dataPath and the working directory there, and Dispose puts both back
 * and deletes the folder. A test builds a tool's scene, runs one frame, then reads what the tool
 * wrote. Wave lines are compared with an expected id table regardless of id order. The bitmap
 * tools get a PNG assembled in memory.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The editor tools run as one-component scenes of the player, writing under a temp Assets folder.
public class EditorToolsTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "editortools-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// These are field initialisers, which run before the constructor overwrites both values, so
	/// Dispose can restore them.
	/// </summary>
	readonly string oldData = Application.dataPath, oldCwd = Directory.GetCurrentDirectory();

	public EditorToolsTests()
	{
		Host.Reset();
		Directory.CreateDirectory(Path.Combine(dir, "Assets", "!EditorFiles"));
		Application.dataPath = Path.Combine(dir, "Assets");
		Directory.SetCurrentDirectory(dir); // the editor's working directory is the project folder
	}

	public void Dispose()
	{
		Host.Reset();
		Application.dataPath = oldData;
		Directory.SetCurrentDirectory(oldCwd);
		// The working directory is set back first; Windows will not delete a folder that is a
		// process's current directory.
		Directory.Delete(dir, true);
	}

	const string Table = "4,3,5,2,1 4,3,2,1 3,4,2 3,5 3,5,6 6,5,4 7,3,6,3,4 6,7,5 5,8,7,6 6,7 7,8 7,8,9 6,7,9 7,8 10,9,8 9,8,7 11,10 10,8,9 10,8,9 10,11,12 9,10,11 11,12 10,11 11,12,13 13,14 12,11,13,15 14,15 13,12,14,16 12,14,13 14,15,13 14,15 13,14,15,16 14,15 16,14,17 16,15,17 16,17 17,26 15,16,17,26 26,16 26,17 17,26,27 15,16,17,26,27 27,17 27,26";

	/// <summary>
	/// Turns "4,3,5" into "3,4,5", so two lists match whatever order the tool wrote; a non-number
	/// throws.
	/// </summary>
	static string Sorted(string ids) { return string.Join(",", ids.Split(',').Select(int.Parse).OrderBy(i => i)); }

	[Fact]
	public void GenerateLevel_WritesWavesWithTheirIdsAndFourRoads()
	{
		ComponentScene.Build("GenerateLevel", null);
		Host.Frame();
		string[] waves = File.ReadAllLines(Path.Combine(dir, "Assets", "LEVEL_GENERATE_WAVE.TXT"));
		string[] table = Table.Split(' ');
		Assert.Equal(44, waves.Length);
		for (int i = 0; i < 44; i++)
		{
			Assert.StartsWith("arrayWaves[0].WAVES[" + i + "] \t= \"", waves[i]);
			Assert.Equal(Sorted(table[i]), Sorted(waves[i].Split('"')[1]));
		}
		for (int n = 0; n < 4; n++)
		{
			string[] road = File.ReadAllLines(Path.Combine(dir, "Assets", "LEVEL_GENERATE_ROAD_" + n + ".TXT"));
			Assert.Equal(30, road.Length);
			for (int i = 0; i < 30; i++)
				Assert.Matches(@"^THE_WAVES_PATH\[" + i + "," + n + @"\] \t= [01];$", road[i]);
		}
	}

	[Theory]
	[InlineData("CreateBinaryData", 1024, "!EditorFiles/BinaryGrid.bytes")]
	[InlineData("test", 768, "byteGrid.bin")]
	public void AlphaBecomesOneBitAPixel_FromTheBottomRow(string tool, int h, string file)
	{
		// bottom row: opaque 0 and 3, faint 13; top row: pixel 8
		string png = Png(1024, h, (0, h - 1, 255), (3, h - 1, 255), (13, h - 1, 1), (8, 0, 255));
		ComponentScene.Build(tool, png);
		Host.Frame();
		byte[] bits = File.ReadAllBytes(Path.Combine(dir, "Assets", file));
		Assert.Equal(1024 * h / 8 + 1, bits.Length);
		// The bottom row comes first, lowest bit first: pixels 0 and 3 give 1 + 8 = 9.
		Assert.Equal(9, bits[0]);
		// The faint pixel 13 counts too, so any alpha above zero sets its bit: bit 5 of byte 1 is
		// 32.
		Assert.Equal(32, bits[1]);
		// The top row is last; at 128 bytes a row, its pixel 8 is bit 0 of byte (h - 1) × 128 + 1.
		Assert.Equal(1, bits[(h - 1) * 128 + 1]);
		// 9 + 32 + 1 = 42 shows no other bit is set and the extra byte is zero.
		Assert.Equal(42, bits.Sum(b => (int)b));
	}

	// A PNG with black pixels, alpha 0 except the given (x, row from the top, alpha).
	string Png(int w, int h, params (int x, int y, byte a)[] px)
	{
		byte[] raw = new byte[h * (w * 4 + 1)];
		// Each row is a filter byte, 0 meaning none, then four bytes a pixel, so the alpha of (3,
		// 0) is at 1 + 12 + 3 = 16.
		foreach (var p in px) raw[p.y * (w * 4 + 1) + 1 + p.x * 4 + 3] = p.a;
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		void Chunk(string type, byte[] data)
		{
			byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			// A chunk is the data length in big-endian, then type and data, then the CRC of type
			// and data.
			png.Write(BE(data.Length)); png.Write(td); png.Write(BE((int)Crc(td)));
		}
		Chunk("IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
		Chunk("IDAT", z.ToArray());
		Chunk("IEND", new byte[0]);
		string path = Path.Combine(dir, "t.png");
		File.WriteAllBytes(path, png.ToArray());
		return path;
	}

	static byte[] BE(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

	static uint Crc(byte[] b)
	{
		uint c = 0xFFFFFFFF;
		// This is the standard CRC-32 that PNG uses. 0u - (c & 1) is all ones when the low bit is
		// set, so the polynomial is applied without a branch.
		foreach (byte x in b) { c ^= x; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (0u - (c & 1))); }
		return ~c;
	}
}
