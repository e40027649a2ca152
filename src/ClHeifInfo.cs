/*
 * Gets the capture date of HEIF/HEIC images. It loads the top-level meta box through ClMp4Info,
 * finds the item whose type is "Exif" in iinf, and then looks up that item's location in iloc. The
 * item's first extent is read straight from the file, and its TIFF block goes to
 * ClExifInfo.ReadTiffDate. All multi-byte fields are big-endian, and every position inside meta is
 * a content offset as returned by FindBox.
 */
using System;
using System.IO;
using System.Text;

namespace GaldaRen {
	/// <summary>
	/// HEIF/HEIC の Exif アイテムから撮影日を取得
	/// </summary>
	public static class ClHeifInfo {
		static readonly string[] extensions = { ".heic", ".heif" };

		public static bool IsHeifFile(string path) {
			return Array.IndexOf(extensions, Path.GetExtension(path).ToLowerInvariant()) >= 0;
		}

		// meta > iinf の 'Exif' アイテムを iloc で探し，その TIFF の DateTimeOriginal，無ければ null
		public static DateTime? GetDateTimeOriginal(string path) {
			byte[] meta = ClMp4Info.ReadTopLevelBox(path, "meta");
			if (meta == null) return null;
			// meta is a full box, so its children start after the 4-byte version/flags field.
			int iinf = ClMp4Info.FindBox(meta, 4, meta.Length, "iinf");
			int iloc = ClMp4Info.FindBox(meta, 4, meta.Length, "iloc");
			if (iinf < 0 || iloc < 0) return null;

			// iinf: 各 infe の item_ID と item_type
			long exifId = -1;
			// iinf's content holds version/flags, then an entry count of 2 bytes in version 0 or 4
			// bytes otherwise; pos skips both to reach the first infe.
			int pos = iinf + 4 + ((meta[iinf] == 0) ? 2 : 4);
			// FindBox returns content positions, so the size field sits 8 bytes earlier; adding
			// that size gives the end of iinf.
			int end = iinf - 8 + (int)ClMp4Info.ReadUInt(meta, iinf - 8, 4);
			// Each pass moves to the next infe, and when none is left before end, FindBox gives -1
			// and the method returns null.
			while (exifId < 0) {
				int infe = ClMp4Info.FindBox(meta, pos, end, "infe");
				if (infe < 0) return null;
				int version = meta[infe];
				// Only infe version 2 and later carry item_type. The layout is version/flags,
				// item_ID (2 bytes in version 2, 4 in version 3), a 2-byte protection index, then
				// the 4-character type.
				if (2 <= version) {
					int idSize = (version == 2) ? 2 : 4;
					if (Encoding.ASCII.GetString(meta, infe + 4 + idSize + 2, 4) == "Exif") {
						exifId = (long)ClMp4Info.ReadUInt(meta, infe + 4, idSize);
					}
				}
				pos = infe - 8 + (int)ClMp4Info.ReadUInt(meta, infe - 8, 4);
			}

			// iloc: そのアイテムの最初のエクステント
			int ilocVersion = meta[iloc];
			// The high and low nibbles give the byte widths of extent offsets and lengths, then of
			// the base offset and (from version 1) the extent index. For example, 0x44 0x00 means
			// 4-byte offsets and lengths with no base offset.
			int offsetSize = meta[iloc + 4] >> 4, lengthSize = meta[iloc + 4] & 0xF;
			int baseOffsetSize = meta[iloc + 5] >> 4, indexSize = (ilocVersion == 0) ? 0 : meta[iloc + 5] & 0xF;
			// Item IDs and the item count take 2 bytes before version 2 and 4 bytes from version
			// 2.
			int idBytes = (ilocVersion < 2) ? 2 : 4;
			pos = iloc + 6;
			long itemCount = (long)ClMp4Info.ReadUInt(meta, pos, idBytes);
			pos += idBytes;
			for (long i = 0; i < itemCount; i++) {
				long itemId = (long)ClMp4Info.ReadUInt(meta, pos, idBytes);
				// Skips the item ID, the 2-byte construction method present from version 1, and
				// the 2-byte data reference index.
				pos += idBytes + ((ilocVersion == 0) ? 0 : 2) + 2;
				long baseOffset = (long)ClMp4Info.ReadUInt(meta, pos, baseOffsetSize);
				pos += baseOffsetSize;
				int extentCount = (int)ClMp4Info.ReadUInt(meta, pos, 2);
				pos += 2;
				if (itemId == exifId && 0 < extentCount) {
					// Only the first extent is used, and adding the base offset makes its offset
					// absolute within the file.
					long offset = baseOffset + (long)ClMp4Info.ReadUInt(meta, pos + indexSize, offsetSize);
					int length = (int)ClMp4Info.ReadUInt(meta, pos + indexSize + offsetSize, lengthSize);
					return ReadExifItem(path, offset, length);
				}
				// Skips this item's extents to reach the next item entry.
				pos += extentCount * (indexSize + offsetSize + lengthSize);
			}
			return null;
		}

		// Exif アイテム：先頭 4 バイトが TIFF ヘッダまでのオフセット
		static DateTime? ReadExifItem(string path, long offset, int length) {
			var data = new byte[length];
			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				stream.Seek(offset, SeekOrigin.Begin);
				// A short read gives null rather than a partial buffer.
				if (stream.Read(data, 0, length) != length) return null;
			}
			// The item begins with a big-endian offset to the TIFF header, counted after those 4
			// bytes; a stored 6 skips "Exif\0\0".
			return ClExifInfo.ReadTiffDate(data, 4 + (int)ClMp4Info.ReadUInt(data, 0, 4));
		}
	}
}
