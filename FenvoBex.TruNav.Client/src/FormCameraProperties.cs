/*
 * Shows one camera's details in a form the user cannot edit. The Camera setter copies its values
 * into the text boxes, and a camera with no Device shows an empty device field.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows a camera's title, number, model, address and device.
    /// </summary>
    public partial class FormCameraProperties : Form
    {
        public FormCameraProperties()
        {
            InitializeComponent();
            // This loop has to run after InitializeComponent, since the text boxes exist only from
            // then on. It reaches only direct children of the form, which here are all of them.
            foreach (Control control in Controls)
            {
                if (control is TextBox)
                {
                    ((TextBox)control).ReadOnly = true;
                }
            }
        }

        public Camera Camera
        {
            set
            {
                textBoxTitle.Text = value.Title;
                textBoxNumber.Text = value.Number.ToString();
                textBoxModel.Text = value.Model;
                textBoxAddress.Text = value.Address;
                textBoxDevice.Text = value.Device == null ? string.Empty : value.Device.Title;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
