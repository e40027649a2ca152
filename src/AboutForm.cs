/*
 * A fixed-size modal dialog that shows the program title and, below it, the version string passed
 * to the constructor with "ver. " in front.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GaldaRen {
	/// <summary>
	/// バージョン情報ダイアログ
	/// </summary>
	public class AboutForm : Form {

		public AboutForm(string version) {
			InitializeComponent();
			lblVersion.Text = "ver. " + version;
		}

		/////////////////////////////////////////////////////////////////////////
		// デザイナ

		Label lblName;
		Label lblVersion;
		Button btnOK;

		void InitializeComponent() {
			lblName = new Label();
			lblVersion = new Label();
			btnOK = new Button();
			SuspendLayout();

			// lblName
			lblName.AutoSize = true;
			lblName.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
			lblName.Location = new Point(12, 12);
			lblName.Name = "lblName";
			lblName.Text = "JPEG Image Filer";

			// lblVersion
			lblVersion.AutoSize = true;
			lblVersion.Location = new Point(14, 44);
			lblVersion.Name = "lblVersion";

			// btnOK
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(157, 72);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 0;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;

			// AboutForm
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(244, 107);
			Controls.Add(lblName);
			Controls.Add(lblVersion);
			Controls.Add(btnOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "バージョン情報";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
