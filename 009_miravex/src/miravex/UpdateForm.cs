using System.Windows.Forms;

namespace miravex
{
	/// <summary>
	/// The main window of the process: never shown, it runs the message loop for the tray icon and is the form that
	/// UpdateIcon invokes on (Application.OpenForms[0]).
	/// </summary>
	class UpdateForm : Form
	{
		public UpdateForm()
		{
			ShowInTaskbar = false;
			Text = Program.AssemblyTitle;
		}

		protected override void SetVisibleCore(bool value)
		{
			// create the window handle (so that the form can be invoked on), but never show the window
			if (!IsHandleCreated)
			{
				CreateHandle();
			}

			base.SetVisibleCore(false);
		}
	}
}
