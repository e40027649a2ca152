/*
 * Drives MainForm through reflection, reaching its private fields and handlers by name, so
 * renaming them breaks these tests. One test passes paths over IPC from a separate AppDomain, then
 * covers listing, sorting, clearing and the settings round trip through GaldaRen.conf. The other
 * test checks that aborting a run stops after the current file. Parallel test runs are disabled
 * for the whole assembly, so the tests never use the IPC port, the config file or the forms at the
 * same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GaldaRen.Tests {
	// MainForm をプログラムと同じく組み立て，そのイベントハンドラを呼ぶ
	public class MainFormTests {
		/// <summary>
		/// A wrong name makes GetField return null, and the call then throws
		/// NullReferenceException.
		/// </summary>
		static T Field<T>(object form, string name) {
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Exceptions from the invoked method arrive wrapped in TargetInvocationException.
		/// </summary>
		static void Call(object form, string name, params object[] args) {
			form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		/// <summary>
		/// Formats each row as mark, file name and status, for example "* a.jpg 待機中".
		/// </summary>
		static string[] Rows(MainForm form) {
			return Field<ListView>(form, "listView1").Items.Cast<ListViewItem>()
				.Select(i => i.SubItems[0].Text + " " + Path.GetFileName(i.SubItems[1].Text) + " " + i.SubItems[2].Text).ToArray();
		}

		/// <summary>
		/// Runs inside the second AppDomain, reading the arguments stored with SetData and calling
		/// the running window over IPC. It is static so that DoCallBack can carry it into the other
		/// domain.
		/// </summary>
		static void SecondLaunch() {
			new ClIpcClient().remoteObject.DataTransfer((string[])AppDomain.CurrentDomain.GetData("args"));
		}

		[Fact]
		public void SecondLaunchHandsItsFilesToTheWindowWhichListsAndClearsThem() {
			string dir = Media.TempDir();
			// The files are a JPEG, an MP4 with an uppercase extension, a HEIF two folders deep, a
			// non-media file and a dot-named file, which the expected rows list as hidden.
			Media.Write(dir, "a.jpg", new byte[1]);
			Media.Write(dir, "sub/b.MP4", new byte[1]);
			Media.Write(dir, "sub/deep/c.heic", new byte[1]);
			Media.Write(dir, "d.txt", new byte[1]);
			Media.Write(dir, ".e.jpg", new byte[1]);
			// 前の実行の設定ファイルが残っていると保存されたかどうかがわからない
			string conf = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "GaldaRen.conf");
			File.Delete(conf);
			using (var form = new MainForm()) {
				// The form is never shown, so its Load handler is called directly.
				Call(form, "MainFormLoad", form, EventArgs.Empty);
				// 二重起動側は別のアプリケーションドメインから
				var domain = AppDomain.CreateDomain("second launch", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(MainFormTests).Assembly.Location) });
				// Argument 0 is the program name. a.jpg lies inside the expanded folder too, yet
				// it appears only once in the expected rows.
				domain.SetData("args", new[] { "GaldaRen.exe", dir, Path.Combine(dir, "a.jpg") });
				domain.DoCallBack(SecondLaunch);
				AppDomain.Unload(domain);
				// Reading Handle forces the list view's window to be created.
				Assert.NotEqual(IntPtr.Zero, Field<ListView>(form, "listView1").Handle);
				// Ascending ordinal sorting on the path column puts ".e.jpg" first, because '.'
				// sorts before letters, and puts the sub/ files after d.txt.
				Call(form, "ListView1ColumnClick", form, new ColumnClickEventArgs(1));
				Assert.Equal(new[] { "- .e.jpg 隠しファイル", "* a.jpg 待機中", "- d.txt JPEG/MP4ファイル以外", "+ b.MP4 待機中", "= c.heic 待機中" }, Rows(form));
				Assert.Equal("5 Files.", Field<ToolStripStatusLabel>(form, "lblFileCount").Text);
				Assert.True(Field<Button>(form, "btnExecute").Enabled);

				// A second click on the same column reverses the order.
				Call(form, "ListView1ColumnClick", form, new ColumnClickEventArgs(1));
				Assert.Equal("= c.heic 待機中", Rows(form)[0]);

				var list = Field<ListView>(form, "listView1");
				list.Items[0].Selected = true;
				// Removing the selected row leaves 4. Transferring the folder again brings back
				// only the missing file, so no path is listed twice.
				Call(form, "BtnClearSelectedClick", form, EventArgs.Empty);
				Assert.Equal(4, list.Items.Count);
				form.OnTransfer(new ClRemoteObject.ClFilepathEventArg(new[] { "GaldaRen.exe", dir }));
				Assert.Equal(5, list.Items.Count);

				Call(form, "BtnClearAllClick", form, EventArgs.Empty);
				Assert.Empty(Rows(form));
				// Execute is disabled once the list is empty.
				Assert.False(Field<Button>(form, "btnExecute").Enabled);

				// 終了メニューで閉じると実行ファイルの隣の GaldaRen.conf に書き，次の起動で戻る
				Field<ComboBox>(form, "comboLayer").SelectedIndex = 2;
				Field<CheckBox>(form, "checkToMove").Checked = true;
				Field<TextBox>(form, "txtOutDir").Text = dir;
				var isoForm = Field<ClIsolateForm>(form, "isoForm");
				isoForm.ToDivByModDate = true;
				isoForm.SuffixForModDate = "_mod";
				Assert.NotEqual(IntPtr.Zero, form.Handle);
				Call(form, "QuitMenuItemClick", form, EventArgs.Empty);
			}
			Assert.True(File.Exists(conf));
			using (var form = new MainForm()) {
				// The second form is not loaded, so isoForm is installed by hand before
				// LoadSettings reads into it.
				var isoForm = new ClIsolateForm();
				form.GetType().GetField("isoForm", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, isoForm);
				Call(form, "LoadSettings");
				Assert.True(isoForm.ToDivByModDate);
				Assert.Equal("_mod", isoForm.SuffixForModDate);
				Assert.Equal(2, Field<ComboBox>(form, "comboLayer").SelectedIndex);
				Assert.True(Field<CheckBox>(form, "checkToMove").Checked);
				Assert.Equal(dir, Field<TextBox>(form, "txtOutDir").Text);
			}
		}

		[Fact]
		public void AbortedRunStopsAfterTheCurrentFileAndOnlyThenLetsExecuteCarryOn() {
			string dir = Media.TempDir();
			// 書き手が来るまで読み手を待たせる FIFO が処理中のファイル
			string slow = Path.Combine(dir, "a.jpg");
			// mkfifo makes the path a named pipe, so opening it for reading blocks the worker
			// until a writer appears, holding the run in the middle of that file.
			System.Diagnostics.Process.Start("mkfifo", slow).WaitForExit();
			string next = Media.Write(dir, "b.jpg", Media.Jpeg(Media.Tiff(true, "2013:04:25 10:20:30")));
			using (var form = new MainForm())
			using (var answer = new Timer { Interval = 50 }) {
				// 確認とメッセージにはすべて Yes (OK) で答える
				answer.Tick += (s, e) => {
					// Every form other than the main one is a prompt here, and setting
					// DialogResult closes it.
					foreach (var open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) {
						open.DialogResult = DialogResult.Yes;
					}
				};
				answer.Start();
				form.GetType().GetField("isoForm", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new ClIsolateForm());
				Field<TextBox>(form, "txtOutDir").Text = dir;
				// Wrapping the string array in an object array makes it a single argument rather
				// than spreading it as params.
				Call(form, "AddFilesToListView", new object[] { new[] { slow, next } });
				var execute = Field<Button>(form, "btnExecute");
				Call(form, "BtnExecuteClick", form, EventArgs.Empty);
				// The abort is requested while the worker is still blocked on the first file.
				Call(form, "BtnAbortClick", form, EventArgs.Empty);
				Assert.False(execute.Enabled);

				// 書き手は別プロセス
				System.Diagnostics.Process.Start("sh", "-c \"echo x > " + slow + "\"");
				// Pumps messages for up to ten seconds so the worker's completion can reach the UI
				// thread and re-enable Execute.
				for (var end = DateTime.Now.AddSeconds(10); !execute.Enabled && DateTime.Now < end; ) {
					Application.DoEvents();
				}
				Assert.True(execute.Enabled);
				// The pipe's content has no date, so a.jpg gets 撮影日なし. b.jpg, although it has a
				// date, stays 待機中 because the abort took effect after the current file.
				Assert.Equal(new[] { "* a.jpg 撮影日なし", "* b.jpg 待機中" }, Rows(form));
			}
		}
	}
}
