using System;
using System.Drawing;
using System.Windows.Forms;

namespace AxXVWDISPLAYLib.Example
{
	/// <summary>
	/// Puts the VWDisplay control on a form. Where the ActiveX control cannot be created (Mono
	/// hosts no COM), the form shows the failure and what a call on the wrapper then does.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "AxVWDisplay example";
			form.ClientSize = new Size(640, 400);
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Padding = new Padding(12);
			form.Controls.Add(label);
			AxVWDisplay display = new AxVWDisplay();
			display.Dock = DockStyle.Fill;
			form.Shown += delegate
			{
				try
				{
					form.Controls.Add(display);
					display.BringToFront();
				}
				catch (Exception ex)
				{
					form.Controls.Remove(display);
					label.Text = "The VWDisplay control could not be created:\n" + ex.GetType().FullName + ": " + ex.Message;
					try
					{
						display.GetWidth();
					}
					catch (Exception call)
					{
						label.Text += "\n\nAxVWDisplay.GetWidth() then throws:\n" + call.GetType().FullName + ": " + call.Message;
					}
				}
			};
			Application.Run(form);
		}
	}
}
