/*
 * The main window of a tool that files JPEG, MP4 and HEIF files into date-named folders under an
 * output directory. Paths come in from the command line, drag and drop, the open dialog or an IPC
 * transfer, and all of them pass through AddFilesToListView. That method marks each row's type in
 * column 0, puts the path in column 1, and keeps fileList in step with the rows so duplicates are
 * skipped. Execute snapshots the controls and the isolation dialog into a ClSettings, then hands
 * each marked row, one at a time, to ClFilingExecutor on a worker task. The same snapshot is saved
 * beside the executable on close and applied again on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Text;

namespace GaldaRen {
	/// <summary>
	/// JPEG，MP4/HEIF の振り分けツール
	/// </summary>
	public class MainForm : Form, ClIpcServer.ClIpcServerDelegate {

		/// <summary>
		/// Gates the Execute button. While false, CheckListItemCount will not enable Execute even
		/// if rows are added. It is cleared when a run starts and set again when the list is
		/// cleared or becomes empty.
		/// </summary>
		bool       initialized;
		/// <summary>
		/// Paths currently in the list, used to reject duplicates. It must hold the same paths as
		/// column 1 of the rows, so every add and remove touches both.
		/// </summary>
		List<string> fileList;
		string     configPath;
		/// <summary>
		/// Direction for the next click on the file column, flipped on every click. The first click
		/// sorts ascending.
		/// </summary>
		bool       sortAscending;
		/// <summary>
		/// Kept alive for the form's lifetime so its choices survive between openings and feed
		/// GenerateSettingObject. It is disposed in MainFormFormClosed.
		/// </summary>
		ClIsolateForm isoForm;
		/// <summary>
		/// Set by the abort button and checked by the run loop before each item. The item already
		/// in progress still finishes.
		/// </summary>
		bool       toAbortProcess;

		/// <summary>
		/// Constructor
		/// </summary>
		public MainForm() {
			InitializeComponent();
			
			initialized = true;

			fileList  = new List<string>();
			sortAscending = true;

			// These are defaults only. LoadSettings later overrides the combos by text when a
			// saved config exists.
			comboLayer .SelectedIndex = 0;
			comboFormat.SelectedIndex = 1; // "yyyy-mm-dd"
			comboWeekday.SelectedIndex = 0;
			Text = Text + " - ver. " + VersionNumber();

			// The config file lives beside the executable, whatever folder the program is launched from.
			configPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "GaldaRen.conf";

			toAbortProcess = false;
		}

		// assembly バージョンから必要な部分を切り出し
		private string VersionNumber() {
			string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
			version = version.Substring(0, version.LastIndexOf('.'));
			return version;
		}

		/////////////////////////////////////////////////////////////////////////
		// ロード時処理

		// ロードイベント
		void MainFormLoad(object sender, EventArgs e) {
			// Must exist before LoadSettings, because AdaptSettingObject copies the isolation
			// values only when isoForm is non-null.
			isoForm = new ClIsolateForm();

			// 設定を読み込み
			LoadSettings();

			// 引数による起動の場合
			String[] comLine = System.Environment.GetCommandLineArgs();
			// Element 0 is the program itself, so only elements 1 onward are treated as files.
			if (1 < comLine.Length) {
				String[] arg1 = new String[comLine.Length - 1];
				Array.Copy(comLine, 1, arg1, 0, comLine.Length - 1);
				AddFilesToListView(arg1);
			}

			// IPC サーバ
			new ClIpcServer(this);
		}

		void MainFormFormClosed(object sender, FormClosedEventArgs e) {
			SaveSettings();
			isoForm.Dispose();
		}

		/////////////////////////////////////////////////////////////////////////
		// メインメニューイベント

		// メインメニュー > ファイル > 終了
		void QuitMenuItemClick(object sender, EventArgs e) {
			Close();
		}

		// メインメニュー > ヘルプ > バージョン情報
		void AboutMenuItemClick(object sender, EventArgs e) {
			// モーダルダイアログ
			AboutForm ab = new AboutForm(VersionNumber());
			ab.ShowDialog();
			ab.Dispose();
		}

		// 出力先 参照 ボタン
		void BtnOutDirClick(object sender, EventArgs e) {
			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
				if (folderBrowserDialog1 != null) {
					txtOutDir.Text = folderBrowserDialog1.SelectedPath;
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// メイン画面イベント

		// 全部クリア ボタン
		void BtnClearAllClick(object sender, EventArgs e) {
			listView1.Items.Clear();
			EnableCtrls();
			// Re-arms the gate so that adding files after a finished run enables Execute again.
			initialized = true;
			fileList.Clear();
			pgBar1.Value = 0;
			lblFileCount.Text = "0 Files.";
			lblFileCountDone.Text = "";

			CheckListItemCount();
			// Nothing has been processed any more, so there is nothing to export.
			ExportMenuItem.Enabled = false;
		}

		// 選択クリア ボタン
		void BtnClearSelectedClick(object sender, EventArgs e) {
			foreach (ListViewItem item in listView1.SelectedItems) {
				listView1.Items.Remove (item);
				// Removing the path as well lets the same file be added again later.
				fileList.Remove(item.SubItems[1].Text);
			}

			CheckListItemCount();
		}

		// 操作可能状態切り替え
		void DisableCtrls() {
			// Locks everything that feeds the settings snapshot or the list while a run is in
			// progress. btnExecute and btnAbort are handled by the run itself.
			listView1.Enabled = false;
			btnClearAll.Enabled = false;
			btnClearSelected.Enabled = false;
			txtOutDir.Enabled = false;
			btnOutDir.Enabled = false;
			comboLayer.Enabled = false;
			comboFormat.Enabled = false;
			lblFormat.Enabled = false;
			comboWeekday.Enabled = false;
			lblWeekday.Enabled = false;
			checkToMove.Enabled = false;
			checkToIsolate.Enabled = false;
			lblLayer.Enabled = false;
			lblOutDir.Enabled = false;
			OutputDirMenuItem.Enabled = false;
			checkOffsetDate.Enabled = false;
		}

		void EnableCtrls() {
			listView1.Enabled = true;
			btnClearAll.Enabled = true;
			btnClearSelected.Enabled = true;
			txtOutDir.Enabled = true;
			btnOutDir.Enabled = true;
			comboLayer.Enabled = true;
			comboFormat.Enabled = true;
			lblFormat.Enabled = true;
			comboWeekday.Enabled = true;
			lblWeekday.Enabled = true;
			checkToMove.Enabled = true;
			checkToIsolate.Enabled = true;
			lblLayer.Enabled = true;
			lblOutDir.Enabled = true;
			OutputDirMenuItem.Enabled = true;
			checkOffsetDate.Enabled = true;
		}

		// リストアイテムの数を表示・チェック
		void CheckListItemCount() {
			if (0 < listView1.Items.Count)	{
				if (initialized) {
					btnExecute.Enabled = true;
				}
			} else {
				// An empty list always resets the gate, so the next batch of added files can
				// enable Execute.
				initialized = true;
				btnExecute.Enabled = false;
			}

			// リストアイテムの総数をステータスラインに表示
			lblFileCount.Text = listView1.Items.Count + " Files.";
		}

		// ファイルをリストビューにドラッグオーバー
		void ListView1DragEnter(object sender, DragEventArgs e) {
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.Copy;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		// ファイルをリストビューにドロップ
		void ListView1DragDrop(object sender, DragEventArgs e) {
			var droppedArray = (String[])e.Data.GetData(DataFormats.FileDrop, false);
			AddFilesToListView(droppedArray);
		}

		/// <summary>
		/// Each given path is expanded through ClFileStatus.GetFilesRecursive before
		/// classification. The checks run in order hidden, JPEG, MP4, HEIF, so a hidden JPEG still
		/// gets "-". Rows marked "-" are listed but skipped by the run.
		/// </summary>
		void AddFilesToListView(String[] droppedArray) {
			var files = new List<string>();
			foreach (var item in droppedArray)	{
				files.AddRange(ClFileStatus.GetFilesRecursive(item));
			}

			// それぞれの対象ファイル毎に
			foreach (String file in files) {
				// リスト中にまだ存在していない場合に
				if (!fileList.Contains(file)) {
					string[] item;
					// 隠しファイル
					if (ClFileStatus.IsHiddenFile(file)) {
						item = new string[] { "-", file, "隠しファイル" };
					} else if (ClExifInfo.IsJpegFile(file)) { // JPEG ファイル
						item = new string[] { "*", file, "待機中" };
					} else if (ClMp4Info.IsMp4File(file)) { // MP4 ファイル
						item = new string[] { "+", file, "待機中" };
					} else if (ClHeifInfo.IsHeifFile(file)) { // HEIF ファイル
						item = new string[] { "=", file, "待機中" };
					} else { // 未対応の形式
						item = new string[] { "-", file, "JPEG/MP4ファイル以外" };
					}

					// ListView 登録
					try {
						// If adding the row throws, fileList is left unchanged, so the two stay in
						// step.
						listView1.Items.Add(new ListViewItem(item));
						fileList.Add(file);
					} catch (Exception) { // ignored
					}
				}
			}

			// リストアイテムの数を表示・チェック
			CheckListItemCount();
		}

		// 実行 ボタン
		void BtnExecuteClick(object sender, EventArgs e) {
			var Answer = DialogResult.Cancel;

			// 出力先の指定が無い場合
			if (txtOutDir.TextLength == 0) {
				MessageBox.Show("出力先ディレクトリを指定してください。",
				                "",
				                MessageBoxButtons.OK,
				                MessageBoxIcon.Warning);
				return;
			}
			// 出力先が存在しない場合
			if (ClFileStatus.DirectoryDoNotExists(txtOutDir.Text)) {
				// Answering OK here only lets the run start. Creating the directory is not done in
				// this method.
				Answer = MessageBox.Show("出力先ディレクトリが存在しません。\n作成してよろしいですか。",
				                         "",
				                         MessageBoxButtons.OKCancel,
				                         MessageBoxIcon.Question);
			} else {
				Answer = MessageBox.Show("処理を開始します。",
				                         "",
				                         MessageBoxButtons.OKCancel,
				                         MessageBoxIcon.Information);
			}
			if (Answer == DialogResult.Cancel) {
				return;
			}
			DoExecuteAsync();
		}

		// 実行 非同期処理
		async void DoExecuteAsync() {
			this.Cursor = Cursors.WaitCursor;

			btnExecute.Enabled = false;
			btnAbort.Visible = true;
			DisableCtrls();
			// Keeps Execute off even if the list changes, until the list is cleared.
			initialized = false;

			//　ProgressBar と リストアイテムの数 同期
			pgBar1.Maximum = listView1.Items.Count;

			// ユーザ設定値の取得・派生型クラスの生成
			var st = GenerateSettingObject();
			var executor = new ClFilingExecutor(st);
			var index = 0;

			// リストを送る
			foreach (ListViewItem item in listView1.Items) {
				if (toAbortProcess) break;

				// リストから、JPEG / MP4 / HEIF ファイルを抽出し、
				if (item.SubItems[0].Text == "*" ||
					item.SubItems[0].Text == "+" ||
					item.SubItems[0].Text == "=") {

					var ioItem = new ClFileItem(item.SubItems[0].Text, item.SubItems[1].Text, item.SubItems[2].Text);
					// The filing work runs off the UI thread. The await resumes on the UI thread,
					// so the sub-item updates below touch the controls safely.
					await Task.Run(() => {
						executor.DoFilingOneItem(ioItem);
					});
					// The executor may change the mark, so the row shows the type and result it
					// reports.
					item.SubItems[0].Text = ioItem.fileType;
					item.SubItems[2].Text = ioItem.result;
				}

				// リストビュー 再描画
				listView1.Refresh();

				// 描画処理
				Application.DoEvents();

				// プログレスバー 増加
				pgBar1.Increment(1);

				// ステータスライン（ライン数）
				lblFileCountDone.Text = (++index).ToString() + " /";
			}

			btnAbort.Visible = false;
			this.Cursor = Cursors.Default;
			MessageBox.Show(toAbortProcess ? "処理を中断しました" : "処理が終了しました",
			                "",
			                MessageBoxButtons.OK);
			// Reset only after the message box, so the text above can tell an aborted run from a
			// completed one. An aborted run can be carried on with 実行 once it has stopped.
			btnExecute.Enabled = toAbortProcess;
			// Cleared only after Execute's state is taken from it, so the next run starts
			// unaborted.
			toAbortProcess = false;

			// 操作可能状態to
			btnClearAll.Enabled = true;
			// Only these controls come back. The settings controls stay disabled until Clear All
			// calls EnableCtrls, so the output settings cannot change between an aborted run and
			// its continuation.
			listView1.Enabled = true;
			ExportMenuItem.Enabled = true;
		}

		// 出力先テキストボックスにドラッグオーバー
		void TxtOutDirDragEnter(object sender, DragEventArgs e) {
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				var files = (String[])e.Data.GetData(DataFormats.FileDrop, false);
				// Only a single existing directory is accepted as the output folder. Files or
				// multiple items are refused.
				if ((files.Length == 1) && (System.IO.Directory.Exists(files[0]))) {
					e.Effect = DragDropEffects.Copy;
				} else {
					e.Effect = DragDropEffects.None;
				}
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		// 出力先テキストボックスにドロップ
		void TxtOutDirDragDrop(object sender, DragEventArgs e) {
			var files = (String[])e.Data.GetData(DataFormats.FileDrop, false);
			if ((files.Length == 1) && (System.IO.Directory.Exists(files[0]))) {
				txtOutDir.Text = files[0];
			}
		}

		// 隔離設定 チェック時
		void CheckToIsolateClick(object sender, EventArgs e) {
			if (checkToIsolate.Checked) {
				isoForm.ShowDialog();
				if (isoForm.ToDoNothing) {
					checkToIsolate.Checked = false;
				}
			}
		}

		/// <summary>
		/// One snapshot serves both the filing run and the saved config. Combo text and index are
		/// both stored.
		/// </summary>
		ClSettings GenerateSettingObject() {
			var st = new ClSettings {
				WindowLocation  	= this.Location,
				WindowSize			= this.Size,
				ComboLayerText  	= comboLayer.Text,
				ComboFormatText 	= comboFormat.Text,
				ComboWeekdayText	= comboWeekday.Text,
				ToMoveChecked   	= checkToMove.Checked,
				OutDirText      	= txtOutDir.Text,
				ToIsolateChecked	= checkToIsolate.Checked,
				OffsetDateOrigin	= checkOffsetDate.Checked,
				ToDoNothing     	= isoForm.ToDoNothing,
				ToIsolate       	= isoForm.ToIsolate,
				ToDivByCrtDate  	= isoForm.ToDivByCrtDate,
				ToDivByModDate  	= isoForm.ToDivByModDate,
				FolderIsolate   	= isoForm.FolderIsolate,
				SuffixForCrtDate	= isoForm.SuffixForCrtDate,
				SuffixForModDate	= isoForm.SuffixForModDate,
				IndexOfLayer    	= comboLayer .SelectedIndex,
				IndexOfDateFormat 	= comboFormat.SelectedIndex,
				IndexOfWeekdayFormat = comboWeekday.SelectedIndex
			};
			return st;
		}

		/// <summary>
		/// Puts a loaded snapshot back on the form. The combos are restored by their Text, not by
		/// index.
		/// </summary>
		void AdaptSettingObject(ClSettings s) {
			this.Size          	= s.WindowSize;
			this.Location      	= s.WindowLocation;
			comboLayer .Text  	= s.ComboLayerText;
			comboFormat.Text  	= s.ComboFormatText;
			comboWeekday.Text 	= s.ComboWeekdayText;
			checkToMove.Checked = s.ToMoveChecked;
			txtOutDir  .Text    = s.OutDirText;
			checkToIsolate.Checked  = s.ToIsolateChecked;
			checkOffsetDate.Checked = s.OffsetDateOrigin;
			// Guards against a call made before isoForm has been created in MainFormLoad.
			if (isoForm != null) {
				isoForm.ToDoNothing     = s.ToDoNothing;
				isoForm.ToIsolate       = s.ToIsolate;
				isoForm.ToDivByCrtDate  = s.ToDivByCrtDate;
				isoForm.ToDivByModDate  = s.ToDivByModDate;
				isoForm.FolderIsolate   = s.FolderIsolate;
				isoForm.SuffixForCrtDate= s.SuffixForCrtDate;
				isoForm.SuffixForModDate= s.SuffixForModDate;
			}
		}

		void SaveSettings() {
			var st = GenerateSettingObject();
			// Saved marks the file as written here. LoadSettings applies a loaded object only when
			// this is true, otherwise the constructor defaults remain.
			st.Saved = true;
			ClSettingsProvider.Save(configPath, st);
		}
		void LoadSettings() {
			// Any load failure, including a missing file on first run, is swallowed and leaves the
			// defaults in place.
			try {
				var st = ClSettingsProvider.Load<ClSettings>(configPath);
				if (st.Saved) {
					AdaptSettingObject(st);
				}
			} catch (Exception) {
			}
		}

		// リストビュー カラム クリック
		void ListView1ColumnClick(object sender, ColumnClickEventArgs e) {
			// Only the file path column sorts. Assigning a new sorter re-sorts immediately, and
			// the flag flips so the next click reverses the order.
			if (e.Column == 1) {
				// ファイル名はソート可能
				listView1.ListViewItemSorter = new ClFileComparator(e.Column, sortAscending);
				sortAscending = !sortAscending;
			}
		}

		// ファイルにエクスポート
		void ExportMenuItemClick(object sender, EventArgs e) {
			saveFileDialog1.InitialDirectory = txtOutDir.Text;
			if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
				if (saveFileDialog1 != null) {
					// Overwrites the chosen file with one UTF-8 line per row, path then a tab then
					// the status text, in current list order.
					StreamWriter _out = new StreamWriter(saveFileDialog1.FileName, false, Encoding.UTF8);
					foreach (ListViewItem item in listView1.Items) {
						_out.Write(item.SubItems[1].Text);
						_out.Write("\t");
						_out.WriteLine(item.SubItems[2].Text);
					}
					_out.Close();
				}
			}
		}

		// Menu > File > Add Files
		void AddFilesMenuItemClick(object sender, EventArgs e) {
			// The dialog always starts in the user's Pictures folder, whatever was browsed last.
			openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			if (openFileDialog1.ShowDialog() == DialogResult.OK) {
				AddFilesToListView(openFileDialog1.FileNames);
			}
		}

		void BtnAbortClick(object sender, EventArgs e) {
			// No is the default button, so pressing Enter does not abort by accident.
			var dr = MessageBox.Show("実行中の処理を中断しますか？",
				"処理の中断",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);
			if (dr == DialogResult.Yes) {
				// The run loop sees the flag before its next item and stops there. The progress
				// bar is reset right away.
				btnAbort.Visible = false;
				toAbortProcess = true;
				pgBar1.Value = 0;
			}
		}

		// to Implement of ClIpcServer.ClIpcServerDelegate

		delegate void TransferFilelist(ClRemoteObject.ClFilepathEventArg ea);

		/// <summary>
		/// Entry 0 is skipped, just as in the command-line handling, and only the rest are added.
		/// With a single entry nothing happens.
		/// </summary>
		public void OnTransfer(ClRemoteObject.ClFilepathEventArg ea) {
			if (1 < ea.filepathArray.Length) {
				var items = new String[ea.filepathArray.Length - 1];
				Array.Copy(ea.filepathArray, 1, items, 0, ea.filepathArray.Length -1);
				// Calls may arrive off the UI thread. The method re-invokes itself on the UI
				// thread with the same argument, so the copy above is repeated there.
				if (InvokeRequired) {
					var d = new TransferFilelist (OnTransfer);
					Invoke(d, new object[] {ea});
				} else {
					AddFilesToListView(items);
					// Toggling TopMost brings the window to the front without leaving it pinned
					// above other windows.
					TopMost = true;
					TopMost = false;
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// デザイナ

		IContainer components;
		OpenFileDialog openFileDialog1;
		ToolStripMenuItem addFilesMenuItem;
		CheckBox checkOffsetDate;
		ToolStripMenuItem SettingMenuItem;
		SaveFileDialog saveFileDialog1;
		ToolStripMenuItem ExportMenuItem;
		ToolStripMenuItem OutputDirMenuItem;
		Label lblWeekday;
		ComboBox comboWeekday;
		ToolStripStatusLabel lblFileCountDone;
		ComboBox comboFormat;
		Label lblFormat;
		CheckBox checkToIsolate;
		Panel panel3;
		Label lblLayer;
		ComboBox comboLayer;
		CheckBox checkToMove;
		Panel panel2;
		Button btnClearSelected;
		Button btnClearAll;
		ToolTip toolTip1;
		FolderBrowserDialog folderBrowserDialog1;
		TextBox txtOutDir;
		Label lblOutDir;
		Button btnOutDir;
		Panel panel1;
		ToolStripStatusLabel lblFileCount;
		ToolStripProgressBar pgBar1;
		StatusStrip statusStrip1;
		Button btnExecute;
		ColumnHeader header3;
		ColumnHeader header2;
		ColumnHeader header1;
		ListView listView1;
		SplitContainer splitContainer1;
		ToolStripMenuItem aboutMenuItem;
		ToolStripMenuItem helpMenuItem;
		ToolStripMenuItem quitMenuItem;
		ToolStripMenuItem fileMenuItem;
		MenuStrip menuStrip1;
		Button btnAbort;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout and event wiring. btnAbort sits at the same position as btnExecute and
		/// starts hidden, so during a run it covers the disabled Execute button.
		/// </summary>
		void InitializeComponent() {
			components = new Container();
			var resources = new ComponentResourceManager(typeof(MainForm));
			menuStrip1 = new MenuStrip();
			fileMenuItem = new ToolStripMenuItem();
			addFilesMenuItem = new ToolStripMenuItem();
			ExportMenuItem = new ToolStripMenuItem();
			quitMenuItem = new ToolStripMenuItem();
			SettingMenuItem = new ToolStripMenuItem();
			OutputDirMenuItem = new ToolStripMenuItem();
			helpMenuItem = new ToolStripMenuItem();
			aboutMenuItem = new ToolStripMenuItem();
			splitContainer1 = new SplitContainer();
			listView1 = new ListView();
			header1 = new ColumnHeader();
			header2 = new ColumnHeader();
			header3 = new ColumnHeader();
			btnAbort = new Button();
			panel3 = new Panel();
			checkToIsolate = new CheckBox();
			checkOffsetDate = new CheckBox();
			checkToMove = new CheckBox();
			panel2 = new Panel();
			comboWeekday = new ComboBox();
			comboFormat = new ComboBox();
			comboLayer = new ComboBox();
			lblWeekday = new Label();
			lblFormat = new Label();
			lblLayer = new Label();
			btnClearAll = new Button();
			btnClearSelected = new Button();
			btnExecute = new Button();
			panel1 = new Panel();
			btnOutDir = new Button();
			lblOutDir = new Label();
			txtOutDir = new TextBox();
			statusStrip1 = new StatusStrip();
			pgBar1 = new ToolStripProgressBar();
			lblFileCountDone = new ToolStripStatusLabel();
			lblFileCount = new ToolStripStatusLabel();
			folderBrowserDialog1 = new FolderBrowserDialog();
			toolTip1 = new ToolTip(components);
			saveFileDialog1 = new SaveFileDialog();
			openFileDialog1 = new OpenFileDialog();
			menuStrip1.SuspendLayout();
			((ISupportInitialize)splitContainer1).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			panel3.SuspendLayout();
			panel2.SuspendLayout();
			panel1.SuspendLayout();
			statusStrip1.SuspendLayout();
			SuspendLayout();

			// menuStrip1
			menuStrip1.Items.AddRange(new ToolStripItem[] { fileMenuItem, SettingMenuItem, helpMenuItem });
			menuStrip1.Location = new Point(0, 0);
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Size = new Size(624, 24);
			menuStrip1.TabIndex = 1;
			menuStrip1.Text = "menuStrip1";

			// fileMenuItem
			fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] { addFilesMenuItem, ExportMenuItem, quitMenuItem });
			fileMenuItem.Name = "fileMenuItem";
			fileMenuItem.Size = new Size(67, 20);
			fileMenuItem.Text = "ファイル(&F)";

			// addFilesMenuItem
			addFilesMenuItem.Name = "addFilesMenuItem";
			addFilesMenuItem.Size = new Size(207, 22);
			addFilesMenuItem.Text = "ファイルを追加(&A)";
			addFilesMenuItem.Click += AddFilesMenuItemClick;

			// ExportMenuItem
			ExportMenuItem.Enabled = false;
			ExportMenuItem.Name = "ExportMenuItem";
			ExportMenuItem.Size = new Size(207, 22);
			ExportMenuItem.Text = "処理結果をエクスポート(&E)...";
			ExportMenuItem.Click += ExportMenuItemClick;

			// quitMenuItem
			quitMenuItem.Name = "quitMenuItem";
			quitMenuItem.Size = new Size(207, 22);
			quitMenuItem.Text = "終了(&Q)";
			quitMenuItem.Click += QuitMenuItemClick;

			// SettingMenuItem
			SettingMenuItem.DropDownItems.AddRange(new ToolStripItem[] { OutputDirMenuItem });
			SettingMenuItem.Name = "SettingMenuItem";
			SettingMenuItem.Size = new Size(57, 20);
			SettingMenuItem.Text = "設定(&S)";

			// OutputDirMenuItem
			OutputDirMenuItem.Name = "OutputDirMenuItem";
			OutputDirMenuItem.Size = new Size(169, 22);
			OutputDirMenuItem.Text = "出力先を設定(&O)...";
			OutputDirMenuItem.Click += BtnOutDirClick;

			// helpMenuItem
			helpMenuItem.DropDownItems.AddRange(new ToolStripItem[] { aboutMenuItem });
			helpMenuItem.Name = "helpMenuItem";
			helpMenuItem.Size = new Size(65, 20);
			helpMenuItem.Text = "ヘルプ(&H)";

			// aboutMenuItem
			aboutMenuItem.Name = "aboutMenuItem";
			aboutMenuItem.Size = new Size(167, 22);
			aboutMenuItem.Text = "バージョン情報(&A)...";
			aboutMenuItem.Click += AboutMenuItemClick;

			// splitContainer1
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.FixedPanel = FixedPanel.Panel2;
			splitContainer1.IsSplitterFixed = true;
			splitContainer1.Location = new Point(0, 24);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Orientation = Orientation.Horizontal;
			splitContainer1.Panel1.Controls.Add(listView1);
			splitContainer1.Panel2.Controls.Add(btnAbort);
			splitContainer1.Panel2.Controls.Add(panel3);
			splitContainer1.Panel2.Controls.Add(panel2);
			splitContainer1.Panel2.Controls.Add(btnClearAll);
			splitContainer1.Panel2.Controls.Add(btnClearSelected);
			splitContainer1.Panel2.Controls.Add(btnExecute);
			splitContainer1.Panel2.Controls.Add(panel1);
			splitContainer1.Size = new Size(624, 394);
			splitContainer1.SplitterDistance = 312;
			splitContainer1.TabIndex = 2;
			splitContainer1.TabStop = false;

			// listView1
			listView1.AllowDrop = true;
			listView1.Columns.AddRange(new ColumnHeader[] { header1, header2, header3 });
			listView1.Dock = DockStyle.Fill;
			listView1.FullRowSelect = true;
			listView1.GridLines = true;
			listView1.HideSelection = false;
			listView1.Location = new Point(0, 0);
			listView1.Name = "listView1";
			listView1.Size = new Size(624, 312);
			listView1.Sorting = SortOrder.Ascending;
			listView1.TabIndex = 8;
			listView1.TabStop = false;
			toolTip1.SetToolTip(listView1, "ここにJPEG画像ファイル（またはMP4動画ファイル）をドロップします。");
			listView1.UseCompatibleStateImageBehavior = false;
			listView1.View = View.Details;
			listView1.ColumnClick += ListView1ColumnClick;
			listView1.DragDrop += ListView1DragDrop;
			listView1.DragEnter += ListView1DragEnter;

			// header1 - header3
			header1.Text = "";
			header1.Width = 25;
			header2.Text = "対象ファイル";
			header2.Width = 430;
			header3.Text = "状態";
			header3.Width = 140;

			// btnAbort
			btnAbort.Location = new Point(537, 27);
			btnAbort.Name = "btnAbort";
			btnAbort.Size = new Size(75, 48);
			btnAbort.TabIndex = 6;
			btnAbort.Text = "中断";
			toolTip1.SetToolTip(btnAbort, "処理を中断する場合は押してください。");
			btnAbort.UseVisualStyleBackColor = true;
			btnAbort.Visible = false;
			btnAbort.Click += BtnAbortClick;

			// panel3
			panel3.Controls.Add(checkToIsolate);
			panel3.Controls.Add(checkOffsetDate);
			panel3.Controls.Add(checkToMove);
			panel3.Location = new Point(0, 52);
			panel3.Name = "panel3";
			panel3.Size = new Size(447, 26);
			panel3.TabIndex = 5;

			// checkToIsolate
			checkToIsolate.AutoSize = true;
			checkToIsolate.Location = new Point(148, 4);
			checkToIsolate.Name = "checkToIsolate";
			checkToIsolate.Size = new Size(159, 16);
			checkToIsolate.TabIndex = 2;
			checkToIsolate.Text = "撮影日が無いファイルを隔離";
			toolTip1.SetToolTip(checkToIsolate, "チェックすると撮影日が記録されていないファイルも特定のフォルダにまとめて格納します。");
			checkToIsolate.UseVisualStyleBackColor = true;
			checkToIsolate.Click += CheckToIsolateClick;

			// checkOffsetDate
			checkOffsetDate.AutoSize = true;
			checkOffsetDate.Location = new Point(313, 4);
			checkOffsetDate.Name = "checkOffsetDate";
			checkOffsetDate.Size = new Size(118, 16);
			checkOffsetDate.TabIndex = 3;
			checkOffsetDate.Text = "動画撮影日の補正";
			toolTip1.SetToolTip(checkOffsetDate, "一部の機材で動画の撮影日がエポックの場合に補正します。");
			checkOffsetDate.UseVisualStyleBackColor = true;

			// checkToMove
			checkToMove.AutoSize = true;
			checkToMove.Location = new Point(12, 4);
			checkToMove.Name = "checkToMove";
			checkToMove.Size = new Size(130, 16);
			checkToMove.TabIndex = 3;
			checkToMove.Text = "コピーではなく移動する";
			toolTip1.SetToolTip(checkToMove, "チェックするとコピーする代わりにファイルを移動します。");
			checkToMove.UseVisualStyleBackColor = true;

			// panel2
			panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			panel2.Controls.Add(comboWeekday);
			panel2.Controls.Add(comboFormat);
			panel2.Controls.Add(comboLayer);
			panel2.Controls.Add(lblWeekday);
			panel2.Controls.Add(lblFormat);
			panel2.Controls.Add(lblLayer);
			panel2.Location = new Point(0, 2);
			panel2.Name = "panel2";
			panel2.Size = new Size(624, 26);
			panel2.TabIndex = 0;

			// comboWeekday
			comboWeekday.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			comboWeekday.DropDownHeight = 150;
			comboWeekday.DropDownStyle = ComboBoxStyle.DropDownList;
			comboWeekday.DropDownWidth = 127;
			comboWeekday.FormattingEnabled = true;
			comboWeekday.IntegralHeight = false;
			comboWeekday.Items.AddRange(new object[] { "（なし）", "木", "-木", "_木", ".木", "（木）" });
			comboWeekday.Location = new Point(497, 0);
			comboWeekday.Name = "comboWeekday";
			comboWeekday.Size = new Size(115, 20);
			comboWeekday.TabIndex = 4;
			toolTip1.SetToolTip(comboWeekday, "振分ける日付ディレクトリの、日付書式に曜日を含める場合は指定します。");

			// comboFormat
			comboFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			comboFormat.DropDownHeight = 150;
			comboFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			comboFormat.DropDownWidth = 127;
			comboFormat.FormattingEnabled = true;
			comboFormat.IntegralHeight = false;
			comboFormat.Items.AddRange(new object[] { "20130425", "2013-04-25", "2013_04_25", "2013.04.25", "2013年04月25日" });
			comboFormat.Location = new Point(316, 0);
			comboFormat.Name = "comboFormat";
			comboFormat.Size = new Size(127, 20);
			comboFormat.TabIndex = 4;
			toolTip1.SetToolTip(comboFormat, "振分ける日付ディレクトリの、日付書式を指定します。");

			// comboLayer
			comboLayer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboLayer.DropDownStyle = ComboBoxStyle.DropDownList;
			comboLayer.FormattingEnabled = true;
			comboLayer.Items.AddRange(new object[] { "\\撮影年月日\\", "\\撮影年\\撮影年月日\\", "\\撮影年\\撮影月\\撮影年月日\\", "\\撮影年月\\", "\\撮影年\\撮影年月\\" });
			comboLayer.Location = new Point(45, 0);
			comboLayer.Name = "comboLayer";
			comboLayer.Size = new Size(200, 20);
			comboLayer.TabIndex = 1;
			toolTip1.SetToolTip(comboLayer, "出力先のディレクトリ階層を指定します。");

			// lblWeekday
			lblWeekday.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblWeekday.AutoSize = true;
			lblWeekday.Location = new Point(456, 3);
			lblWeekday.Name = "lblWeekday";
			lblWeekday.Size = new Size(35, 12);
			lblWeekday.TabIndex = 0;
			lblWeekday.Text = "曜日：";

			// lblFormat
			lblFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			lblFormat.AutoSize = true;
			lblFormat.Location = new Point(251, 3);
			lblFormat.Name = "lblFormat";
			lblFormat.Size = new Size(59, 12);
			lblFormat.TabIndex = 0;
			lblFormat.Text = "日付書式：";

			// lblLayer
			lblLayer.AutoSize = true;
			lblLayer.Location = new Point(4, 4);
			lblLayer.Name = "lblLayer";
			lblLayer.Size = new Size(35, 12);
			lblLayer.TabIndex = 0;
			lblLayer.Text = "階層：";

			// btnClearAll
			btnClearAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnClearAll.Location = new Point(456, 52);
			btnClearAll.Name = "btnClearAll";
			btnClearAll.Size = new Size(75, 23);
			btnClearAll.TabIndex = 3;
			btnClearAll.Text = "全部クリア";
			toolTip1.SetToolTip(btnClearAll, "リストをすべて消去します。");
			btnClearAll.UseVisualStyleBackColor = true;
			btnClearAll.Click += BtnClearAllClick;

			// btnClearSelected
			btnClearSelected.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnClearSelected.Location = new Point(456, 27);
			btnClearSelected.Name = "btnClearSelected";
			btnClearSelected.Size = new Size(75, 23);
			btnClearSelected.TabIndex = 4;
			btnClearSelected.Text = "選択クリア";
			toolTip1.SetToolTip(btnClearSelected, "選択したファイルだけリストから消去します。");
			btnClearSelected.UseVisualStyleBackColor = true;
			btnClearSelected.Click += BtnClearSelectedClick;

			// btnExecute
			btnExecute.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnExecute.Cursor = Cursors.Hand;
			btnExecute.Enabled = false;
			btnExecute.Location = new Point(537, 27);
			btnExecute.Name = "btnExecute";
			btnExecute.Size = new Size(75, 48);
			btnExecute.TabIndex = 2;
			btnExecute.Text = "実行";
			toolTip1.SetToolTip(btnExecute, "振分処理を開始します。");
			btnExecute.UseVisualStyleBackColor = true;
			btnExecute.Click += BtnExecuteClick;

			// panel1
			panel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			panel1.Controls.Add(btnOutDir);
			panel1.Controls.Add(lblOutDir);
			panel1.Controls.Add(txtOutDir);
			panel1.Location = new Point(0, 27);
			panel1.Name = "panel1";
			panel1.Size = new Size(447, 26);
			panel1.TabIndex = 1;

			// btnOutDir
			btnOutDir.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnOutDir.Location = new Point(384, 0);
			btnOutDir.Name = "btnOutDir";
			btnOutDir.Size = new Size(60, 23);
			btnOutDir.TabIndex = 2;
			btnOutDir.Text = "参照...";
			toolTip1.SetToolTip(btnOutDir, "フォルダを選択します。");
			btnOutDir.UseVisualStyleBackColor = true;
			btnOutDir.Click += BtnOutDirClick;

			// lblOutDir
			lblOutDir.AutoSize = true;
			lblOutDir.Location = new Point(3, 5);
			lblOutDir.Name = "lblOutDir";
			lblOutDir.Size = new Size(47, 12);
			lblOutDir.TabIndex = 0;
			lblOutDir.Text = "出力先：";

			// txtOutDir
			txtOutDir.AllowDrop = true;
			txtOutDir.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtOutDir.Location = new Point(56, 2);
			txtOutDir.MaxLength = 1024;
			txtOutDir.Name = "txtOutDir";
			txtOutDir.Size = new Size(322, 19);
			txtOutDir.TabIndex = 1;
			toolTip1.SetToolTip(txtOutDir, "画像の振分先フォルダを指定します。");
			txtOutDir.DragDrop += TxtOutDirDragDrop;
			txtOutDir.DragEnter += TxtOutDirDragEnter;

			// statusStrip1
			statusStrip1.Items.AddRange(new ToolStripItem[] { pgBar1, lblFileCountDone, lblFileCount });
			statusStrip1.Location = new Point(0, 418);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new Size(624, 24);
			statusStrip1.TabIndex = 10;
			statusStrip1.Text = "statusStrip1";

			// pgBar1
			pgBar1.Name = "pgBar1";
			pgBar1.Overflow = ToolStripItemOverflow.Never;
			pgBar1.Size = new Size(360, 18);
			pgBar1.Step = 1;
			pgBar1.Style = ProgressBarStyle.Continuous;
			pgBar1.ToolTipText = "振分処理の進捗状況を示します。";

			// lblFileCountDone
			lblFileCountDone.Margin = new Padding(10, 3, 0, 2);
			lblFileCountDone.Name = "lblFileCountDone";
			lblFileCountDone.Size = new Size(0, 19);

			// lblFileCount
			lblFileCount.Name = "lblFileCount";
			lblFileCount.Size = new Size(39, 19);
			lblFileCount.Text = "0 Files";
			lblFileCount.ToolTipText = "リストに追加されたファイル数を表示します。";

			// toolTip1
			toolTip1.ToolTipTitle = "ヒント：";

			// saveFileDialog1
			saveFileDialog1.DefaultExt = "*.txt";
			saveFileDialog1.Filter = "テキストファイル|*.txt|全てのファイル|*.*";
			saveFileDialog1.Title = "結果をエクスポートするファイル名を指定";

			// openFileDialog1
			openFileDialog1.AddExtension = false;
			openFileDialog1.Filter = "JPEG画像|*.jpeg;*.jpg;*.jpe;*.jfif;*.jfi;*.jif|MP4動画|*.mov;*.mp4;*.m4v;*.m4a;*.m4p;*.3gp;*.3g2;*.aac|HEIF画像|*.heic;*.heif|全てのファイル|*.*";
			openFileDialog1.Multiselect = true;

			// MainForm
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(624, 442);
			Controls.Add(splitContainer1);
			Controls.Add(menuStrip1);
			Controls.Add(statusStrip1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MinimumSize = new Size(640, 240);
			Name = "MainForm";
			Text = "JPEG Image Filer";
			FormClosed += MainFormFormClosed;
			Load += MainFormLoad;
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer1).EndInit();
			splitContainer1.ResumeLayout(false);
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
