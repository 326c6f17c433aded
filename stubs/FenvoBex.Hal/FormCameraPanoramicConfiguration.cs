// Stand-in for the device layer FenvoBex.Hal's FormCameraPanoramicConfiguration: the dialog around a
// CameraPanoramicConfigurationUi; OK keeps the edit in the camera.
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormCameraPanoramicConfiguration : Form
    {
        public FormCameraPanoramicConfiguration(CameraPanoramic panoramicCamera)
        {
            CameraPanoramicConfigurationUi ui = new CameraPanoramicConfigurationUi(panoramicCamera) { Dock = DockStyle.Fill };
            Text = panoramicCamera.Title;
            ClientSize = new Size(480, 360);
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK" };
            ok.Click += (sender, e) =>
            {
                ui.Save();
                DialogResult = DialogResult.OK;
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(ui);
            Controls.Add(buttons);
        }
    }
}
