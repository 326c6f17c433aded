/*
 * Asks for a web service port in a numeric box limited to 80 through 65535, and lets OK close the
 * dialog only when the Firewall check reports the port as not in use.
 */
using System;
using System.Windows.Forms;
using CustomActionLibrary;
namespace SetupUi {
	public partial class FormWebServicePort : Form {

		public int WebServicePort {
			get { return (int)this.numericUpDownWebServicePort.Value; }
			// A value outside the box's limits makes the setter throw.
			set { this.numericUpDownWebServicePort.Value = value; }
		}

		public FormWebServicePort() {
			InitializeComponent();
            this.labelWebServiceDescription.Text = CoordinatorText.GetText(TextId.Form_WebServicePortDescription);
            this.labelWebServicePort.Text = CoordinatorText.GetText(TextId.Installer_WebServicePort);
        }

        /// <summary>
        /// Clears any earlier error mark, then marks the box with a message when the port is in
        /// use, so each read has that side effect.
        /// </summary>
        bool IsValid {
            get {
                this.errorProvider.Clear();
                var firewall = new Firewall();
                if (!firewall.IsPortInUse(this.WebServicePort))
                    return true;
                else {
                    errorProvider.SetError(this.numericUpDownWebServicePort, CoordinatorText.GetText(TextId.FormWebServicePort_ErrorPortBeingUsed));
                    return false;
                }
            }
        }

        private void buttonOk_Click(object sender, EventArgs e) {
            // The button has no result of its own: None keeps the dialog open. Enter goes through
            // this same path via AcceptButton.
            this.DialogResult = this.IsValid ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.None;
        }
	}
}
