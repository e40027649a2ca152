/*
 * Reads the capture date from JPEG files by walking marker segments from the start-of-image marker
 * until it reaches an APP1 segment whose payload begins with "Exif". The TIFF block inside that
 * segment goes to ReadTiffDate. ReadTiffDate is public so other readers can pass any buffer along
 * with the offset of a TIFF header inside it. It follows the IFD0 pointer tag to the Exif IFD and
 * then to the date tag, using FindEntry with a reader closure that honours the byte order. Missing
 * markers, missing tags, truncated data or unparsable text all give null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace GaldaRen {
	/// <summary>
	/// JPEG の Exif から撮影日を取得
	/// </summary>
	public static class ClExifInfo {
		static readonly string[] extensions = { ".jpeg", ".jpg", ".jpe", ".jfif", ".jfi", ".jif" };

		public static bool IsJpegFile(string path) {
			// Lowercasing makes the match case-insensitive, and a name without an extension gives
			// an empty string, which matches no entry.
			return Array.IndexOf(extensions, Path.GetExtension(path).ToLowerInvariant()) >= 0;
		}

		// APP1 "Exif" セグメントの DateTimeOriginal，無ければ null
		public static DateTime? GetDateTimeOriginal(string path) {
			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				var reader = new BinaryReader(stream);
				// The first two bytes must be the SOI marker FF D8, and anything else is treated
				// as not being a JPEG.
				if (reader.ReadByte() != 0xFF || reader.ReadByte() != 0xD8) return null;
				// A marker and its two-byte length need four bytes, so a shorter tail ends the
				// walk with null.
				while (stream.Position + 4 <= stream.Length) {
					if (reader.ReadByte() != 0xFF) return null;
					int marker = reader.ReadByte();
					// SOS 以降は画像データ
					if (marker == 0xDA || marker == 0xD9) return null;
					// The big-endian length counts its own two bytes, so the payload is length -
					// 2; for example, an APP0 with length 4 has a 2-byte payload.
					int length = (reader.ReadByte() << 8) | reader.ReadByte();
					byte[] segment = reader.ReadBytes(length - 2);
					// The TIFF header follows the 6-byte "Exif\0\0" header, hence offset 6. The
					// length check keeps the 4-character GetString inside the segment.
					if (marker == 0xE1 && 6 < segment.Length && Encoding.ASCII.GetString(segment, 0, 4) == "Exif") {
						return ReadTiffDate(segment, 6);
					}
				}
			}
			return null;
		}

		// TIFF ヘッダから IFD0 > Exif IFD > DateTimeOriginal (0x9003) を読む
		public static DateTime? ReadTiffDate(byte[] data, int tiff) {
			try {
				// Only the first byte is checked: 'I' ("II") means little-endian, and anything
				// else, such as "MM", is read as big-endian.
				bool little = data[tiff] == 'I';
				// read(pos, size) returns an unsigned value of size bytes at pos, measured from
				// the TIFF header, in the header's byte order. A position past the buffer throws
				// IndexOutOfRangeException, which is caught below.
				Func<int, int, uint> read = (pos, size) => {
					uint value = 0;
					for (int i = 0; i < size; i++) {
						value |= (uint)data[tiff + pos + i] << (8 * (little ? i : size - 1 - i));
					}
					return value;
				};
				// Offset 4 of the TIFF header holds the IFD0 offset. Entry 0x8769 in IFD0 stores
				// the Exif IFD offset in its value field at entry + 8.
				int exifIfd = FindEntry(read, (int)read(4, 4), 0x8769);
				if (exifIfd == 0) return null;
				int entry = FindEntry(read, (int)read(exifIfd + 8, 4), 0x9003);
				if (entry == 0) return null;
				int count = (int)read(entry + 4, 4);
				// A value of four bytes or less sits inline in the entry's value field. Longer
				// ones, like a 20-byte date string, sit at the offset stored there.
				int offset = (count <= 4) ? entry + 8 : (int)read(entry + 8, 4);
				// At most 19 characters are decoded, which drops the trailing NUL of "2013:04:25
				// 10:20:30\0". The parsed DateTime has an unspecified kind.
				string text = Encoding.ASCII.GetString(data, tiff + offset, Math.Min(count, 19));
				DateTime date;
				if (DateTime.TryParseExact(text, "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
					return date;
				}
			} catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException) {
			}
			return null;
		}

		// IFD 内で tag のエントリ位置，無ければ 0
		static int FindEntry(Func<int, int, uint> read, int ifd, int tag) {
			int count = (int)read(ifd, 2);
			for (int i = 0; i < count; i++) {
				// Each 12-byte entry (tag 2, type 2, count 4, value or offset 4) follows the
				// 2-byte entry count.
				int entry = ifd + 2 + i * 12;
				if (read(entry, 2) == tag) return entry;
			}
			return 0;
		}
	}
}
