/*
 * Drives the camera-check dialog for one device. ShowCameraCheck loads the device's stored
 * references, gives FormCameraCheck each camera's reference image and modify date, fetches live
 * snapshots and then shows the dialog modally. While the dialog is open, its refresh and
 * update-reference events call back into this class, which relies on _device and _formCameraCheck.
 * _formCameraCheck is set only for the duration of ShowCameraCheck.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Camera check: compares each camera of a device with the reference image stored for it, so
    /// a moved or covered camera stands out. The live image can replace the reference.
    /// </summary>
    public class CoordinatorCameraCheck
    {
        private FormCameraCheck _formCameraCheck;
        private Device _device;

        public void ShowCameraCheck(Device device)
        {
            _device = device;
            Builder.CoordinatorDataStore.CameraCheckPopluateList(device.Id);

            _formCameraCheck = new FormCameraCheck();
            _formCameraCheck.UpdateReferenceClicked += FormCameraCheck_UpdateReferenceClicked;
            _formCameraCheck.RefreshLiveClicked += RefreshLiveImages;
            foreach (var camera in device.Cameras)
            {
                Bitmap reference;
                DateTime lastModifyDate;
                Builder.CoordinatorDataStore.CameraCheckGetInfo(camera, out reference, out lastModifyDate);
                _formCameraCheck.AddCamera(camera, reference, lastModifyDate);
            }
            // Live images are fetched before ShowDialog so the dialog opens showing both images.
            // ShowDialog blocks until the dialog closes, and only then is the form disposed.
            RefreshLiveImages();
            _formCameraCheck.ShowDialog(Builder.FormMain);
            _formCameraCheck.Dispose();
            _formCameraCheck = null;
        }

        private void RefreshLiveImages()
        {
            foreach (var camera in _device.Cameras)
            {
                _formCameraCheck.SetLiveImage(camera, Builder.CoordinatorHal.ExportSnapshotLive(camera));
            }
        }

        /// <summary>
        /// Replacing a stored reference is confirmed first.
        /// </summary>
        private void FormCameraCheck_UpdateReferenceClicked(Camera camera, Image liveImage)
        {
            // Without a live image there is nothing to store as a reference.
            if (liveImage == null)
            {
                return;
            }

            Bitmap reference;
            DateTime lastModifyDate;
            Builder.CoordinatorDataStore.CameraCheckGetInfo(camera, out reference, out lastModifyDate);
            // Confirmation is asked only when a reference already exists, so a camera's first
            // reference is saved without a prompt.
            if (reference != null &&
                MessageBox.Show(CoordinatorText.GetText(TextId.CoordinatorCameraCheck_MessageBoxReplaceImage),
                                CoordinatorText.GetText(TextId.CoordinatorCameraCheck_MessageBoxReplaceImageTitle),
                                MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            // A new Bitmap is made from the live image, so the stored reference is a separate
            // image from the one the form holds.
            var bitmap = new Bitmap(liveImage);
            Builder.CoordinatorDataStore.CameraCheckUpdateBitmap(camera, bitmap, Builder.CoordinatorDataStore.CurrentUser.Id);
            // The form shows DateTime.Now as the modify date instead of reading the date back from
            // the data store.
            _formCameraCheck.SetReferenceImage(camera, bitmap, DateTime.Now);
        }
    }
}
