/*
 * Shows a grid with one row per camera, and each row's Tag holds its Camera so later calls can
 * find the row by reference. The owner adds rows with AddCamera, then pushes images with
 * SetLiveImage and SetReferenceImage; calls for a camera with no row are ignored. The buttons
 * change no images themselves: Update and Update all raise UpdateReferenceClicked with the row's
 * camera and its current live image, and Refresh raises RefreshLiveClicked, leaving the work to
 * subscribers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One row per camera: its reference image beside its live image.
    /// </summary>
    public partial class FormCameraCheck : Form
    {
        public delegate void UpdateReferenceHandler(Camera camera, Image liveImage);
        public delegate void UniversalHandler();

        public event UpdateReferenceHandler UpdateReferenceClicked;
        public event UniversalHandler RefreshLiveClicked;

        public FormCameraCheck()
        {
            InitializeComponent();
            Text = CoordinatorText.GetText(TextId.FormCameraCheck_Title);
            columnReference.HeaderText = CoordinatorText.GetText(TextId.FormCameraCheck_ReferenceImage);
            columnLive.HeaderText = CoordinatorText.GetText(TextId.FormCameraCheck_LiveImage);
            buttonUpdate.Text = CoordinatorText.GetText(TextId.FormCameraCheck_Update);
            buttonUpdateAll.Text = CoordinatorText.GetText(TextId.FormCameraCheck_UpdateAll);
            buttonRefresh.Text = CoordinatorText.GetText(TextId.FormCameraCheck_ResumeAll);
        }

        public void AddCamera(Camera camera, Image reference, DateTime lastModifyDate)
        {
            // Values go in column order: title, reference, live image (null until SetLiveImage),
            // then date. A date of DateTime.MinValue shows as blank.
            int index = dataGridView.Rows.Add(camera.Title, reference, null, lastModifyDate == DateTime.MinValue ? string.Empty : lastModifyDate.ToString());
            dataGridView.Rows[index].Tag = camera;
        }

        public void SetLiveImage(Camera camera, Image image)
        {
            var row = RowOf(camera);
            if (row != null) row.Cells[columnLive.Index].Value = image;
        }

        public void SetReferenceImage(Camera camera, Image image, DateTime lastModifyDate)
        {
            var row = RowOf(camera);
            if (row == null) return;
            row.Cells[columnReference.Index].Value = image;
            row.Cells[columnDate.Index].Value = lastModifyDate.ToString();
        }

        private DataGridViewRow RowOf(Camera camera)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Tag is object, so == compares identity. The match must be the very Camera
                // instance passed to AddCamera, and the scan is linear.
                if (row.Tag == camera) return row;
            }
            return null;
        }

        private void UpdateReference(DataGridViewRow row)
        {
            if (UpdateReferenceClicked != null)
            {
                // If no live image has arrived yet, the handler receives null as the image.
                UpdateReferenceClicked((Camera)row.Tag, row.Cells[columnLive.Index].Value as Image);
            }
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // With no row selected, nothing is raised.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                UpdateReference(row);
            }
        }

        private void buttonUpdateAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                UpdateReference(row);
            }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // With no subscriber, the click does nothing.
            if (RefreshLiveClicked != null) RefreshLiveClicked();
        }
    }
}
