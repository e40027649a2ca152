/*
 * Tests filing end to end in a fresh temp folder. Media builds the files and writes them under
 * in/, ClFilingExecutor files them with the output set to out/, and the tests check paths and
 * status texts. The cases cover the five folder layouts with date and weekday formats, moving
 * versus an existing target, the dateless-file options, a missing source, MP4 date decoding with
 * the 1970 correction, and HEIF Exif items.
 */
using System;
using System.IO;
using Xunit;

namespace GaldaRen.Tests {
	public class FilingTests {
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own directory.
		/// </summary>
		readonly string dir = Media.TempDir();

		ClFileItem Item(string mark, string name, byte[] data) {
			return new ClFileItem(mark, Media.Write(dir, Path.Combine("in", name), data), "待機中");
		}

		/// <summary>
		/// By default there is a single day folder in the yyyy-MM-dd format with no weekday.
		/// </summary>
		ClSettings Settings(int layer = 0, int format = 1, int weekday = 0) {
			return new ClSettings { OutDirText = Path.Combine(dir, "out"), IndexOfLayer = layer, IndexOfDateFormat = format, IndexOfWeekdayFormat = weekday,
			                        FolderIsolate = "撮影日なし", SuffixForCrtDate = "_作成日", SuffixForModDate = "_更新日" };
		}

		/// <summary>
		/// Converts forward slashes to the platform separator.
		/// </summary>
		string Out(string relative) {
			return Path.Combine(dir, "out", relative.Replace('/', Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// Each row traces DateDirectory for 2013-04-25, a Thursday; for example, layer 2, format 4
		/// and weekday 5 give 2013年/04月/2013年04月25日（木）.
		/// </summary>
		[Theory]
		[InlineData(0, 1, 0, "2013-04-25")]
		[InlineData(1, 0, 1, "2013/20130425木")]
		[InlineData(2, 4, 5, "2013年/04月/2013年04月25日（木）")]
		[InlineData(3, 2, 2, "2013_04")]
		[InlineData(4, 3, 3, "2013/2013.04")]
		public void ExecuteCopiesIntoTheDateFolderOfEachLayout(int layer, int format, int weekday, string folder) {
			var item = Item("*", "a.jpg", Media.Jpeg(Media.Tiff(true, "2013:04:25 10:20:30")));
			new ClFilingExecutor(Settings(layer, format, weekday)).DoFilingOneItem(item);
			Assert.Equal("コピー完了", item.result);
			Assert.True(File.Exists(Path.Combine(Out(folder), "a.jpg")));
			// Copying leaves the source in place.
			Assert.True(File.Exists(item.filePath));
		}

		[Fact]
		public void MoveLeavesNoSourceAndAnExistingTargetIsNotTouched() {
			var st = Settings();
			st.ToMoveChecked = true;
			// After a move, the mark becomes "-" and the source is gone.
			var item = Item("*", "a.jpg", Media.Jpeg(Media.Tiff(false, "2013:04:25 10:20:30")));
			new ClFilingExecutor(st).DoFilingOneItem(item);
			Assert.Equal("移動完了", item.result);
			Assert.Equal("-", item.fileType);
			Assert.False(File.Exists(item.filePath));

			// A same-named file in another byte order and at another time still lands in the same
			// date folder. It must not replace the moved file, which the final assert checks byte
			// for byte.
			var again = Item("*", "a.jpg", new byte[0]);
			File.WriteAllBytes(again.filePath, Media.Jpeg(Media.Tiff(true, "2013:04:25 00:00:00")));
			new ClFilingExecutor(st).DoFilingOneItem(again);
			Assert.Equal("同名ファイルあり", again.result);
			Assert.True(File.Exists(again.filePath));
			Assert.Equal(Media.Jpeg(Media.Tiff(false, "2013:04:25 10:20:30")), File.ReadAllBytes(Path.Combine(Out("2013-04-25"), "a.jpg")));
		}

		[Fact]
		public void FileWithoutDateFollowsTheIsolationChoice() {
			var st = Settings();
			// SOI followed directly by EOI has no APP1, so there is no date.
			var item = Item("*", "none.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
			new ClFilingExecutor(st).DoFilingOneItem(item);
			Assert.Equal("撮影日なし", item.result);

			// The same item is reused: the first call neither moved nor copied it, so the source
			// still exists.
			st.ToIsolateChecked = true;
			st.ToIsolate = true;
			new ClFilingExecutor(st).DoFilingOneItem(item);
			Assert.True(File.Exists(Path.Combine(Out("撮影日なし"), "none.jpg")));

			// Copying left the source in place, so it can be filed again, this time by
			// modification date into the suffixed folder 2020-02-29_更新日.
			st.ToIsolate = false;
			st.ToDivByModDate = true;
			var modified = new DateTime(2020, 2, 29, 12, 0, 0);
			File.SetLastWriteTime(item.filePath, modified);
			new ClFilingExecutor(st).DoFilingOneItem(item);
			Assert.True(File.Exists(Path.Combine(Out("2020-02-29_更新日"), "none.jpg")));
		}

		[Fact]
		public void MissingFileIsReportedAndNotThrown() {
			// The file never existed, so opening it throws inside the MP4 reader, and the executor
			// turns that into a status.
			var item = new ClFileItem("+", Path.Combine(dir, "gone.mp4"), "待機中");
			new ClFilingExecutor(Settings()).DoFilingOneItem(item);
			Assert.StartsWith("失敗", item.result);
		}

		[Fact]
		public void VideoDatesComeFromMvhdAndTheEpochCorrectionMovesOnlyEarlyDates() {
			// The seconds from 1904 to 2019-12-31 23:30 UTC must decode the same from version 0
			// and version 1 mvhd, and the correction leaves them alone because the date is after
			// 1970.
			var seconds1904 = (ulong)(new DateTime(2019, 12, 31, 23, 30, 0, DateTimeKind.Utc) - new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			var mp4 = Media.Write(dir, "v.mp4", Media.Mp4(0, seconds1904));
			var mov = Media.Write(dir, "v.mov", Media.Mp4(1, seconds1904));
			// As Unix time, 1577835000 is the same instant, so the correction must give the
			// expected date while the uncorrected reading falls in 1953.
			var epoch = Media.Write(dir, "e.mp4", Media.Mp4(0, 1577835000));
			var expected = new DateTime(2019, 12, 31, 23, 30, 0, DateTimeKind.Utc).ToLocalTime();
			Assert.Equal(expected, ClMp4Info.GetCreationTime(mp4, false));
			Assert.Equal(expected, ClMp4Info.GetCreationTime(mov, true));
			Assert.Equal(expected, ClMp4Info.GetCreationTime(epoch, true));
			Assert.Equal(new DateTime(1953, 12, 30, 23, 30, 0, DateTimeKind.Utc).ToLocalTime(), ClMp4Info.GetCreationTime(epoch, false));
			// Zero seconds yields null.
			Assert.Null(ClMp4Info.GetCreationTime(Media.Write(dir, "z.mp4", Media.Mp4(0, 0)), true));
		}

		[Fact]
		public void HeifDateComesFromItsExifItem() {
			// The mark "=" sends the item to the HEIF reader.
			var item = Item("=", "h.heic", Media.Heif(Media.Tiff(false, "2013:04:25 10:20:30")));
			Assert.Equal(new DateTime(2013, 4, 25, 10, 20, 30), ClHeifInfo.GetDateTimeOriginal(item.filePath));
			new ClFilingExecutor(Settings()).DoFilingOneItem(item);
			Assert.True(File.Exists(Path.Combine(Out("2013-04-25"), "h.heic")));
		}
	}
}
