/*
 * Builds byte arrays by concatenation. Num encodes fixed-width integers in either byte order, Box
 * wraps content with a big-endian size and a four-character type, and the format builders nest
 * these, working out by hand every offset the readers follow. Write and TempDir put the results on
 * disk under the system temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GaldaRen.Tests {
	// 撮影日だけを持つ最小の JPEG / MP4 / HEIF を作る
	static class Media {
		static byte[] Num(ulong value, int size, bool little = false) {
			var bytes = new byte[size];
			// For example, Num(0x8769, 2) gives 87 69 in big-endian and 69 87 in little-endian.
			for (int i = 0; i < size; i++) bytes[little ? i : size - 1 - i] = (byte)(value >> (8 * i));
			return bytes;
		}

		static byte[] Cat(params byte[][] parts) {
			return parts.SelectMany(p => p).ToArray();
		}

		static byte[] Ascii(string text) {
			return Encoding.ASCII.GetBytes(text);
		}

		static byte[] Box(string type, params byte[][] content) {
			var body = Cat(content);
			// The size counts the 8-byte header.
			return Cat(Num((ulong)body.Length + 8, 4), Ascii(type), body);
		}

		// IFD0 > Exif IFD > DateTimeOriginal
		public static byte[] Tiff(bool little, string date) {
			Func<ulong, int, byte[]> n = (v, s) => Num(v, s, little);
			// The header is the byte-order mark, 42, and IFD0 at 8. IFD0's one entry, 0x8769 of
			// type LONG, points to the Exif IFD at 8+18 = 26. That IFD's entry, 0x9003 of type
			// ASCII with count 20, points to 26+18 = 44, where the 19 characters and a NUL follow.
			return Cat(Ascii(little ? "II" : "MM"), n(42, 2), n(8, 4),
			           n(1, 2), n(0x8769, 2), n(4, 2), n(1, 4), n(26, 4), n(0, 4),
			           n(1, 2), n(0x9003, 2), n(2, 2), n(20, 4), n(44, 4), n(0, 4),
			           Ascii(date + "\0"));
		}

		public static byte[] Jpeg(byte[] tiff) {
			var app1 = Cat(Ascii("Exif\0\0"), tiff);
			// The bytes are SOI, an APP0 with a 2-byte payload, then an APP1 whose length is its
			// payload plus 2, then SOS and EOI; the reader stops at APP1 before reaching SOS.
			return Cat(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0, 0xFF, 0xE1 }, Num((ulong)app1.Length + 2, 2), app1,
			           new byte[] { 0xFF, 0xDA, 0, 2, 0xFF, 0xD9 });
		}

		// mdat は 64 bit サイズ，mvhd は version 0 / 1
		public static byte[] Mp4(int version, ulong seconds) {
			// The size field is 1, then comes the type, then a 64-bit size of 24 (16 header bytes
			// plus 8 data bytes), so ReadTopLevelBox must take its 64-bit skip path to reach moov.
			var mdat = Cat(Num(1, 4), Ascii("mdat"), Num(24, 8), new byte[8]);
			// The content is version/flags, a 4- or 8-byte creation time, then padding.
			var mvhd = Box("mvhd", new byte[] { (byte)version, 0, 0, 0 }, Num(seconds, version == 1 ? 8 : 4), new byte[16]);
			return Cat(Box("ftyp", Ascii("isom")), mdat, Box("moov", mvhd));
		}

		public static byte[] Heif(byte[] tiff) {
			var ftyp = Box("ftyp", Ascii("heic"));
			// meta is built twice: first with offset 0 to measure its length, then with the real
			// file offset of the Exif payload.
			Func<ulong, byte[]> meta = (offset) => Box("meta", new byte[4],
				Box("hdlr", new byte[8], Ascii("pict"), new byte[13]),
				Box("iinf", new byte[4], Num(2, 2),
					Box("infe", new byte[] { 2, 0, 0, 0 }, Num(1, 2), Num(0, 2), Ascii("hvc1\0")),
					Box("infe", new byte[] { 2, 0, 0, 0 }, Num(2, 2), Num(0, 2), Ascii("Exif\0"))),
				Box("iloc", new byte[] { 1, 0, 0, 0, 0x44, 0x00 }, Num(2, 2),
					Num(1, 2), Num(0, 2), Num(0, 2), Num(1, 2), Num(offset, 4), Num(1, 4),
					Num(2, 2), Num(0, 2), Num(0, 2), Num(1, 2), Num(offset, 4), Num((ulong)tiff.Length + 10, 4)));
			// The payload starts after ftyp, meta and mdat's 8-byte header. It begins with 6, the
			// distance to the TIFF header past "Exif\0\0".
			ulong start = (ulong)(ftyp.Length + meta(0).Length + 8);
			return Cat(ftyp, meta(start), Box("mdat", Num(6, 4), Ascii("Exif\0\0"), tiff));
		}

		public static string Write(string dir, string name, byte[] data) {
			string path = Path.Combine(dir, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
			return path;
		}

		public static string TempDir() {
			// A GUID-named folder keeps each run's files apart.
			string dir = Path.Combine(Path.GetTempPath(), "GaldaRenTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
