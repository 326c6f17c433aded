using System.Diagnostics;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows a device's web page address. Mono has no browser engine, so the link opens the
    /// system browser.
    /// </summary>
    public class FormWebBrowser : Form
    {
        private readonly LinkLabel linkLabelUri;

        public FormWebBrowser()
        {
            Width = 420;
            Height = 120;
            StartPosition = FormStartPosition.CenterParent;
            linkLabelUri = new LinkLabel { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            linkLabelUri.LinkClicked += (s, e) =>
            {
                try { Process.Start(Uri); }
                catch (System.Exception ex) { MessageBox.Show(this, ex.Message, Text); }
            };
            Controls.Add(linkLabelUri);
        }

        public string Uri
        {
            get { return linkLabelUri.Text; }
            set { linkLabelUri.Text = value; }
        }
    }
}
