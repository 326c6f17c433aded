// Stand-in for the device layer FenvoBex.Hal's FormEncoderConfiguration: edits an encoder's
// connection, with a button to test it.
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormEncoderConfiguration : Form
    {
        public delegate void TestConnectionHandler();

        public event TestConnectionHandler TestConnection;

        public FormEncoderConfiguration(Encoder encoder)
        {
            Encoder = encoder;
            EncoderAddUi = new EncoderAddUi
            {
                EncoderTitle = encoder.Title,
                EncoderAddress = encoder.Address,
                EncoderPort = encoder.Port,
                EncoderUserName = encoder.UserName,
                EncoderPassword = encoder.Password,
            };
            TableLayoutPanel table = FormLayout.Dialog(this, "Encoder " + encoder.Title);
            table.Controls.Add(EncoderAddUi);
            table.SetColumnSpan(EncoderAddUi, 2);
            Button test = new Button { Text = "Test connection", AutoSize = true };
            test.Click += (sender, e) => TestConnection?.Invoke();
            FormLayout.Row(table, string.Empty, test);
        }

        public Encoder Encoder { get; private set; }
        public EncoderAddUi EncoderAddUi { get; private set; }
    }
}
