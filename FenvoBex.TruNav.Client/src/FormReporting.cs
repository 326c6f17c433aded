/*
 * Lays out a report with a bold title label and four read-only grids, each bound to a public
 * BindingSource that the caller fills. The grids sit at fixed pixel offsets inside a scrolling
 * panel. Title sets both the label and the window caption. The Save PDF button passes that title
 * and the form itself to PdfDocRenderer. AddCameras only appends camera check rows to a list the
 * caller supplies and does not bind them to any grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The device report: device, user, camera check and diagnostics tables. The controls carry
    /// the "Control N" tags that PdfDocRenderer follows to write the PDF in that order.
    /// </summary>
    public class FormReporting : Form
    {
        /// <summary>
        /// These three sources start without a data source, so their grids show nothing until one
        /// is assigned, unlike the typed diagnostics source below.
        /// </summary>
        public BindingSource BindingSourceDevice = new BindingSource();
        public BindingSource BindingSourceUser = new BindingSource();
        public BindingSource BindingSourceCameraCheckInfo = new BindingSource();
        // Typed, so its table has columns (and the PDF a header) before any diagnostics are stored.
        public BindingSource BindingSourceDeviceDiagnostics = new BindingSource { DataSource = typeof(Common.DeviceDiagnostics) };
        private Label labelTitle;
        private Panel panelReport;

        public FormReporting()
        {
            Width = 800;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            panelReport = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Bold 12-point title in the form's own font family; AutoSize lets the label grow with
            // the text.
            labelTitle = new Label { Tag = "Control 1", AutoSize = true, Location = new Point(8, 8), Font = new Font(Font.FontFamily, 12, FontStyle.Bold) };
            panelReport.Controls.Add(labelTitle);
            // Top values are absolute pixel positions inside the scrolling panel, and each grid is
            // 110 pixels high.
            AddGrid("Control 2", BindingSourceDevice, 40);
            AddGrid("Control 3", BindingSourceUser, 160);
            AddGrid("Control 4", BindingSourceCameraCheckInfo, 260);
            AddGrid("Control 5", BindingSourceDeviceDiagnostics, 420);
            Button buttonSave = new Button { Text = "Save PDF...", Dock = DockStyle.Bottom };
            // Title is read when the button is clicked, not when the form is built, so a title set
            // later still reaches the PDF.
            buttonSave.Click += (s, e) => new PdfDocRenderer().CreateDocument(Title, this);
            Controls.Add(panelReport);
            Controls.Add(buttonSave);
        }

        /// <summary>
        /// Each grid is 760 by 110 pixels at x = 8. It has no new-row line and no row headers, and
        /// its columns are sized to fit all cells.
        /// </summary>
        private void AddGrid(string tag, BindingSource source, int top)
        {
            DataGridView grid = new DataGridView
            {
                Tag = tag,
                DataSource = source,
                Location = new Point(8, top),
                Size = new Size(760, 110),
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
            };
            panelReport.Controls.Add(grid);
        }

        public string Title
        {
            get { return labelTitle.Text; }
            // Sets the form caption as well, so the window and the report heading always match.
            set { labelTitle.Text = value; Text = value; }
        }

        /// <summary>
        /// Adds one camera check row per visible camera of the device, with its live image.
        /// </summary>
        public void AddCameras(Device device, Dictionary<Camera, Bitmap> liveImages, List<CameraCheckInfo> cameraCheckInfos)
        {
            // Hidden cameras are skipped, so the list can get fewer rows than device.Cameras has
            // entries.
            foreach (Camera camera in device.Cameras)
            {
                if (!camera.IsVisible)
                    continue;
                Bitmap image;
                // A camera with no entry in liveImages still gets a row; TryGetValue leaves image
                // null.
                liveImages.TryGetValue(camera, out image);
                // Address and online state come from the device, so every row added by one call
                // shares them.
                cameraCheckInfos.Add(new CameraCheckInfo
                {
                    Title = camera.Title,
                    Address = device.Address,
                    IsOnline = device.IsConnected,
                    IsPtz = camera.PtzEnabled,
                    Manufacturer = camera.Manufacturer.ToString(),
                    LiveImage = image
                });
            }
        }
    }
}
