using System;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace miravex
{
	/// <summary>
	/// Shows the release notes of the pending update (the text of the page at its release-note URL) and offers to
	/// install it: ShowDialog() returns DialogResult.OK for "Install".
	/// </summary>
	class ReleaseNotes : Form
	{
		readonly string? _releaseNoteUrl;
		readonly TextBox _notes;
		readonly PictureBox _loader;

		public ReleaseNotes(string? releaseNoteUrl)
		{
			_releaseNoteUrl = releaseNoteUrl;

			Text = Properties.Resources.IDS_RELEASE_NOTES;
			Icon = Properties.Resources.miravex;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(520, 380);

			_notes = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
			_loader = new PictureBox { Image = Properties.Resources.Loader, SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Fill };

			var install = new Button { Text = Properties.Resources.IDS_INSTALL_UPDATE, DialogResult = DialogResult.OK, AutoSize = true };
			var ok = new Button { Text = Properties.Resources.IDS_BUTTON_OK, DialogResult = DialogResult.Cancel, AutoSize = true };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(install);

			Controls.Add(_loader);
			Controls.Add(_notes);
			Controls.Add(buttons);
			CancelButton = ok;
		}

		protected override async void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			_notes.Lines = (await LoadReleaseNotesAsync(_releaseNoteUrl)).Replace("\r\n", "\n").Split('\n');
			_loader.Visible = false;
		}

		/// <summary>
		/// Gets the text of the release-note page at <paramref name="releaseNoteUrl"/> (HTML tags removed), or
		/// "There are no release notes online" when there is no URL or the page can't be had.
		/// </summary>
		static async Task<string> LoadReleaseNotesAsync(string? releaseNoteUrl)
		{
			if (string.IsNullOrEmpty(releaseNoteUrl))
			{
				return Properties.Resources.IDS_NO_RELEASE_NOTES_FOUND;
			}

			try
			{
				using (var client = new WebClient { Encoding = Encoding.UTF8 })
				{
					var page = await client.DownloadStringTaskAsync(new Uri(releaseNoteUrl));
					var text = WebUtility.HtmlDecode(Regex.Replace(page, "<[^>]*>", string.Empty)).Trim();
					return text.Length > 0 ? text : Properties.Resources.IDS_NO_RELEASE_NOTES_FOUND;
				}
			}
			catch (Exception ex)
			{
				Program.Logger?.LogWarning("Failed to get the release notes: {message}", ex.Message);
				return Properties.Resources.IDS_NO_RELEASE_NOTES_FOUND;
			}
		}
	}
}
