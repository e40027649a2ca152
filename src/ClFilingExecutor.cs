/*
 * Files one list item. TargetDirectory chooses the date reader by the item's mark ("*" JPEG, "+"
 * MP4, anything else HEIF), and when no date is found it falls back to the options for dateless
 * files. DateDirectory turns a date into nested folder names under the output directory.
 * DoFilingOneItem then creates that folder and copies or moves the file into it, recording the
 * outcome in item.result instead of throwing. The shared ClSettings is read on every call, so
 * changes made between calls take effect.
 */
using System;
using System.Globalization;
using System.IO;

namespace GaldaRen {
	/// <summary>
	/// 一ファイルずつ撮影日のディレクトリへコピー（移動）
	/// </summary>
	public class ClFilingExecutor {
		/// <summary>
		/// Both tables are indexed by IndexOfDateFormat; for example, index 4 gives the day folder
		/// "yyyy年MM月dd日" and the month folder "yyyy年MM月".
		/// </summary>
		static readonly string[] dateFormats  = { "yyyyMMdd", "yyyy-MM-dd", "yyyy_MM_dd", "yyyy.MM.dd", "yyyy年MM月dd日" };
		static readonly string[] monthFormats = { "yyyyMM", "yyyy-MM", "yyyy_MM", "yyyy.MM", "yyyy年MM月" };
		/// <summary>
		/// Each entry is a String.Format pattern for the weekday character, and entry 0 leaves it
		/// out.
		/// </summary>
		static readonly string[] weekdayFormats = { "", "{0}", "-{0}", "_{0}", ".{0}", "（{0}）" };
		/// <summary>
		/// Indexed by DayOfWeek, where Sunday is 0.
		/// </summary>
		const string weekdays = "日月火水木金土";

		ClSettings st;

		public ClFilingExecutor(ClSettings _st) {
			st = _st;
		}

		public void DoFilingOneItem(ClFileItem item) {
			try {
				string dir = TargetDirectory(item);
				if (dir == null) {
					item.result = "撮影日なし";
					return;
				}
				// CreateDirectory also succeeds when the folder already exists, so files with the
				// same date share it.
				Directory.CreateDirectory(dir);
				string target = Path.Combine(dir, Path.GetFileName(item.filePath));
				// An existing target is never overwritten, and fileType keeps its mark in that
				// case.
				if (File.Exists(target)) {
					item.result = "同名ファイルあり";
					return;
				}
				if (st.ToMoveChecked) {
					File.Move(item.filePath, target);
					item.result = "移動完了";
				} else {
					File.Copy(item.filePath, target);
					item.result = "コピー完了";
				}
				// 済んだファイルは再実行の対象外
				item.fileType = "-";
			} catch (Exception e) {
				// Any I/O failure, including a missing source file, becomes "失敗：" followed by the
				// exception message.
				item.result = "失敗：" + e.Message;
			}
		}

		// 振分先ディレクトリ，振分けない場合は null
		string TargetDirectory(ClFileItem item) {
			DateTime? date;
			if (item.fileType == "*") {
				date = ClExifInfo.GetDateTimeOriginal(item.filePath);
			} else if (item.fileType == "+") {
				date = ClMp4Info.GetCreationTime(item.filePath, st.OffsetDateOrigin);
			} else {
				date = ClHeifInfo.GetDateTimeOriginal(item.filePath);
			}
			if (date != null) {
				return DateDirectory(date.Value, "");
			}

			// 撮影日が無いファイル
			if (!st.ToIsolateChecked || st.ToDoNothing) return null;
			if (st.ToIsolate) return Path.Combine(st.OutDirText, st.FolderIsolate);
			// Creation and last-write times are local, and the suffix is added only to the
			// innermost folder.
			if (st.ToDivByCrtDate) return DateDirectory(File.GetCreationTime(item.filePath), st.SuffixForCrtDate);
			if (st.ToDivByModDate) return DateDirectory(File.GetLastWriteTime(item.filePath), st.SuffixForModDate);
			return null;
		}

		// 階層・日付書式・曜日に従ったディレクトリ，suffix は最後のディレクトリ名に付ける
		string DateDirectory(DateTime date, string suffix) {
			var culture = CultureInfo.InvariantCulture;
			string format = dateFormats[st.IndexOfDateFormat];
			// Only format 4 uses Japanese units, so the year and month folders get 年 and 月; the
			// other formats leave them as bare numbers.
			string year  = date.ToString("yyyy", culture) + ((st.IndexOfDateFormat == 4) ? "年" : "");
			string month = date.ToString("MM", culture) + ((st.IndexOfDateFormat == 4) ? "月" : "");
			string yearMonth = date.ToString(monthFormats[st.IndexOfDateFormat], culture);
			// For example, 2013-04-25, a Thursday, with format 1 and weekday index 5 gives
			// "2013-04-25（木）".
			string day = date.ToString(format, culture) + String.Format(weekdayFormats[st.IndexOfWeekdayFormat], weekdays[(int)date.DayOfWeek]);

			string[] layers;
			// Layer 0 or any unknown index gives a single day folder. Layer 1 gives year/day, 2
			// gives year/month/day, 3 gives one year-month folder, and 4 gives year/year-month.
			switch (st.IndexOfLayer) {
				case 1:  layers = new string[] { year, day }; break;
				case 2:  layers = new string[] { year, month, day }; break;
				case 3:  layers = new string[] { yearMonth }; break;
				case 4:  layers = new string[] { year, yearMonth }; break;
				default: layers = new string[] { day }; break;
			}
			// For example, suffix "_更新日" on the day layout turns "2020-02-29" into
			// "2020-02-29_更新日".
			layers[layers.Length - 1] += suffix;
			return Path.Combine(st.OutDirText, Path.Combine(layers));
		}
	}
}
