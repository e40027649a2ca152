/*
 * A dialog with four radio buttons for handling dateless files: leave them, isolate them into a
 * folder, or sort them by creation or modification date with a suffix. Its text boxes hold the
 * folder name and the suffixes. The properties read and write the controls directly, so the values
 * last as long as the form object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GaldaRen {
	/// <summary>
	/// 撮影日が無いファイルの扱いを選ぶダイアログ
	/// </summary>
	public class ClIsolateForm : Form {

		public ClIsolateForm() {
			InitializeComponent();
		}

		/// <summary>
		/// All four radio buttons are in the same container, so setting one to true clears the
		/// others; radioIsolate starts checked.
		/// </summary>
		public bool ToDoNothing {
			get { return radioDoNothing.Checked; }
			set { radioDoNothing.Checked = value; }
		}

		public bool ToIsolate {
			get { return radioIsolate.Checked; }
			set { radioIsolate.Checked = value; }
		}

		public bool ToDivByCrtDate {
			get { return radioCrtDate.Checked; }
			set { radioCrtDate.Checked = value; }
		}

		public bool ToDivByModDate {
			get { return radioModDate.Checked; }
			set { radioModDate.Checked = value; }
		}

		public string FolderIsolate {
			get { return txtFolderIsolate.Text; }
			set { txtFolderIsolate.Text = value; }
		}

		public string SuffixForCrtDate {
			get { return txtSuffixCrtDate.Text; }
			set { txtSuffixCrtDate.Text = value; }
		}

		public string SuffixForModDate {
			get { return txtSuffixModDate.Text; }
			set { txtSuffixModDate.Text = value; }
		}

		/////////////////////////////////////////////////////////////////////////
		// デザイナ

		RadioButton radioDoNothing;
		RadioButton radioIsolate;
		RadioButton radioCrtDate;
		RadioButton radioModDate;
		TextBox txtFolderIsolate;
		TextBox txtSuffixCrtDate;
		TextBox txtSuffixModDate;
		Button btnOK;

		void InitializeComponent() {
			radioDoNothing = new RadioButton();
			radioIsolate = new RadioButton();
			radioCrtDate = new RadioButton();
			radioModDate = new RadioButton();
			txtFolderIsolate = new TextBox();
			txtSuffixCrtDate = new TextBox();
			txtSuffixModDate = new TextBox();
			btnOK = new Button();
			SuspendLayout();

			// radioDoNothing
			radioDoNothing.AutoSize = true;
			radioDoNothing.Location = new Point(12, 12);
			radioDoNothing.Name = "radioDoNothing";
			radioDoNothing.TabIndex = 0;
			radioDoNothing.Text = "何もしない";

			// radioIsolate
			radioIsolate.AutoSize = true;
			radioIsolate.Checked = true;
			radioIsolate.Location = new Point(12, 40);
			radioIsolate.Name = "radioIsolate";
			radioIsolate.TabIndex = 1;
			radioIsolate.Text = "フォルダに隔離：";

			// txtFolderIsolate
			txtFolderIsolate.Location = new Point(180, 38);
			txtFolderIsolate.Name = "txtFolderIsolate";
			txtFolderIsolate.Size = new Size(160, 19);
			txtFolderIsolate.TabIndex = 2;
			txtFolderIsolate.Text = "撮影日なし";

			// radioCrtDate
			radioCrtDate.AutoSize = true;
			radioCrtDate.Location = new Point(12, 68);
			radioCrtDate.Name = "radioCrtDate";
			radioCrtDate.TabIndex = 3;
			radioCrtDate.Text = "作成日で振分け，接尾辞：";

			// txtSuffixCrtDate
			txtSuffixCrtDate.Location = new Point(180, 66);
			txtSuffixCrtDate.Name = "txtSuffixCrtDate";
			txtSuffixCrtDate.Size = new Size(160, 19);
			txtSuffixCrtDate.TabIndex = 4;
			txtSuffixCrtDate.Text = "_作成日";

			// radioModDate
			radioModDate.AutoSize = true;
			radioModDate.Location = new Point(12, 96);
			radioModDate.Name = "radioModDate";
			radioModDate.TabIndex = 5;
			radioModDate.Text = "更新日で振分け，接尾辞：";

			// txtSuffixModDate
			txtSuffixModDate.Location = new Point(180, 94);
			txtSuffixModDate.Name = "txtSuffixModDate";
			txtSuffixModDate.Size = new Size(160, 19);
			txtSuffixModDate.TabIndex = 6;
			txtSuffixModDate.Text = "_更新日";

			// btnOK
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(265, 128);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 7;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;

			// ClIsolateForm
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(352, 163);
			Controls.Add(radioDoNothing);
			Controls.Add(radioIsolate);
			Controls.Add(txtFolderIsolate);
			Controls.Add(radioCrtDate);
			Controls.Add(txtSuffixCrtDate);
			Controls.Add(radioModDate);
			Controls.Add(txtSuffixModDate);
			Controls.Add(btnOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ClIsolateForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "撮影日が無いファイルの扱い";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
