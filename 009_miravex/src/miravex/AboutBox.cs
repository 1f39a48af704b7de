using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace miravex
{
	/// <summary>
	/// The "About" dialog: the program's name, its version and the installed product version, and the copyright.
	/// </summary>
	class AboutBox : Form
	{
		public AboutBox()
		{
			Text = Properties.Resources.IDS_ABOUT;
			Icon = Properties.Resources.miravex;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(480, 150);

			var logo = new PictureBox { Image = Properties.Resources.about_miravex, Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom, Location = new Point(12, 12) };
			var about = new Label
			{
				AutoSize = true,
				Location = new Point(90, 12),
				Text = string.Join(Environment.NewLine,
						Properties.Resources.IDS_PROGRAM_ABOUT,
						string.Format(Properties.Resources.IDS_PROGRAM_VERSION, Assembly.GetExecutingAssembly().GetName().Version, Program.BundleVersion),
						string.Format(Properties.Resources.IDS_COPYRIGHT, "\u00a9", DateTime.Now.Year))
			};
			var ok = new Button { Text = Properties.Resources.IDS_BUTTON_OK, DialogResult = DialogResult.OK, Location = new Point(390, 112) };

			Controls.Add(logo);
			Controls.Add(about);
			Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
