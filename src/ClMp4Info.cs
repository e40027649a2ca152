/*
 * Reads the creation time of MP4/QuickTime-family files from mvhd inside the top-level moov box.
 * It also provides the box-walking and big-endian helpers that ClHeifInfo uses. ReadTopLevelBox
 * scans the file header by header, seeking past boxes it does not want. FindBox scans child boxes
 * within a byte range of a loaded box, and ReadUInt decodes unsigned big-endian integers of up to
 * 8 bytes.
 */
using System;
using System.IO;
using System.Text;

namespace GaldaRen {
	/// <summary>
	/// MP4/MOV の moov/mvhd から撮影日を取得
	/// </summary>
	public static class ClMp4Info {
		static readonly string[] extensions = { ".mov", ".mp4", ".m4v", ".m4a", ".m4p", ".3gp", ".3g2", ".aac" };
		/// <summary>
		/// mvhd times count seconds from 1904 UTC.
		/// </summary>
		static readonly DateTime origin1904 = new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		static readonly DateTime origin1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static bool IsMp4File(string path) {
			return Array.IndexOf(extensions, Path.GetExtension(path).ToLowerInvariant()) >= 0;
		}

		// mvhd の creation_time（現地時刻），無ければ null
		public static DateTime? GetCreationTime(string path, bool offsetDateOrigin) {
			byte[] moov = ReadTopLevelBox(path, "moov");
			if (moov == null) return null;
			int mvhd = FindBox(moov, 0, moov.Length, "mvhd");
			if (mvhd < 0) return null;
			// mvhd is a full box: after the 4-byte version/flags, version 1 stores a 64-bit time
			// and version 0 a 32-bit one.
			ulong seconds = (moov[mvhd] == 1) ? ReadUInt(moov, mvhd + 4, 8) : ReadUInt(moov, mvhd + 4, 4);
			// Zero means no time was recorded.
			if (seconds == 0) return null;
			DateTime date = origin1904.AddSeconds(seconds);
			// エポック（1970年）起点で記録する機材の補正
			if (offsetDateOrigin && date < origin1970) {
				date = origin1970.AddSeconds(seconds);
			}
			// The UTC time is converted to the machine's local time zone.
			return date.ToLocalTime();
		}

		// 最上位の box の中身を読む（64 bit サイズ・終端までの box は読み飛ばす）
		public static byte[] ReadTopLevelBox(string path, string type) {
			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				var header = new byte[8];
				while (stream.Read(header, 0, 8) == 8) {
					long size = (long)ReadUInt(header, 0, 4);
					// Size 0 means the box runs to the end of the file; it is not read, and the
					// search stops.
					if (size == 0) return null;
					// Size 1 means a 64-bit size follows the type, and the 16 header bytes already
					// read are subtracted before seeking.
					if (size == 1) {
						if (stream.Read(header, 0, 8) != 8) return null;
						stream.Seek((long)ReadUInt(header, 0, 8) - 16, SeekOrigin.Current);
						continue;
					}
					// A size below the 8-byte header is malformed.
					if (size < 8) return null;
					if (Encoding.ASCII.GetString(header, 4, 4) == type) {
						var data = new byte[size - 8];
						return (stream.Read(data, 0, data.Length) == data.Length) ? data : null;
					}
					stream.Seek(size - 8, SeekOrigin.Current);
				}
			}
			return null;
		}

		// data[start, end) 内の子 box の中身の位置，無ければ -1
		public static int FindBox(byte[] data, int start, int end, string type) {
			while (start + 8 <= end) {
				int size = (int)ReadUInt(data, start, 4);
				// A size below 8 would keep start from advancing past the header, so the search
				// stops.
				if (size < 8) return -1;
				// The returned position is the content start, past the size and type.
				if (Encoding.ASCII.GetString(data, start + 4, 4) == type) return start + 8;
				start += size;
			}
			return -1;
		}

		// ビッグエンディアン
		public static ulong ReadUInt(byte[] data, int pos, int size) {
			ulong value = 0;
			for (int i = 0; i < size; i++) {
				// For example, bytes 00 00 01 00 with size 4 give 256.
				value = (value << 8) | data[pos + i];
			}
			return value;
		}
	}
}
