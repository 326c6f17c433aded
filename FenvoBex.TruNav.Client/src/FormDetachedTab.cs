using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	public class FormDetachedTab : Form
	{
		private IContainer components;
		private ToolTip toolTip;

		private bool _ignoreLocationChange = true;
		private Rectangle _normalSize;
		private bool _wasMaximized;

		public Rectangle NormalSize
		{
			get
			{
				return _normalSize;
			}
			set
			{
				_normalSize = value;
			}
		}
		public bool IgnoreLocationChange
		{
			get
			{
				return _ignoreLocationChange;
			}
			set
			{
				_ignoreLocationChange = value;
			}
		}

		/// <summary>
		/// since we don't define the viewer at the class level the designer
		/// will not attempt to modify it
		/// </summary>
		public Viewer Viewer
		{
			get
			{
				if (Controls.Count == 0)
				{
					return null;
				}

				return Controls[0] as Viewer;
			}
			set
			{
				// The getter expects the viewer to be the only control.
				Controls.Clear();
				var viewer = value;
				viewer.FullScreenClicked += Viewer_FullScreenClicked;

				// The designer created tooltips were falling back to the main viewer when a detached viewer was open
				// so we assign the tooltips here to the local tooltip object
				// Also, the tooltip text was not setting properly so we fix it on the detached viewer as well
				toolTip.Hide(this); // prevent the tooltip from triggering on the parent control (we want it to hover on detached Viewer)
				toolTip.SetToolTip(viewer.buttonCloseAll.PictureBox, CoordinatorText.GetText(TextId.closeCameraMenuItem));
				toolTip.SetToolTip(viewer.buttonFullScreen.PictureBox, CoordinatorText.GetText(TextId.FullScreenModeToolTipText));
				toolTip.SetToolTip(viewer.buttonSelectAll.PictureBox, CoordinatorText.GetText(TextId.SelectAllToolTipText));
				toolTip.SetToolTip(viewer.layoutSelector.buttonLayoutImage.PictureBox, CoordinatorText.GetText(TextId.ButtonExchangeTilesChange));
				toolTip.SetToolTip(viewer.buttonLock.PictureBox, CoordinatorText.GetText(TextId.ButtonLockControlsChange));

				foreach (var video in viewer.VideoPlayers)
				{
					video.ToolTip = toolTip;

					// VideoPlayer's CTOR assigns designer defined ui
					// toolTips which do not work when fullscreen
					// we need to explicitly assign the detached viewer's toolTip
					video.ToolTip = toolTip;
				}

				Controls.Add(viewer);
			}
		}

		public FormDetachedTab()
		{
			InitializeComponent();
		}

		private void Viewer_FullScreenClicked(Viewer viewer)
		{
			// The viewer can still raise this event after the form is disposed.
			if (IsDisposed)
			{
				// the form and viewer are disposed
				return;
			}

			foreach (var video in viewer.VideoPlayers)
			{
				// Each player's drawing surface gets this message with 0 before the window is
				// resized and with 1 after it; the two loops must stay paired.
				Win32.SendMessage(video.DrawingSurface.Handle, 11, 0, 0);
			}

			// Toggle full screen
			if (!viewer.IsFullScreen)
			{
				var myScreen = Screen.FromControl(this);
				NormalSize = this.Bounds;
				// A maximized form ignores new Bounds, so it is returned to Normal before being
				// stretched over the screen.
				if (this.WindowState == FormWindowState.Maximized)
				{
					_wasMaximized = true;
					this.WindowState = FormWindowState.Normal;
				}
				this.FormBorderStyle = FormBorderStyle.None;
				this.Bounds = myScreen.Bounds;
			}
			else
			{
				this.FormBorderStyle = FormBorderStyle.Sizable;
				if (_wasMaximized)
				{
					this.WindowState = FormWindowState.Maximized;
			 	}
				else
				{
					this.WindowState = FormWindowState.Normal;
					this.Bounds = NormalSize;
				}
				// Cleared so a later full screen from a normal window is not restored as
				// maximized.
				_wasMaximized = false;
			}
			// The branch above reads the old flag, so it is flipped only after the window has
			// changed.
			viewer.IsFullScreen = !viewer.IsFullScreen;

			foreach (var video in viewer.VideoPlayers)
			{
				Win32.SendMessage(video.DrawingSurface.Handle, 11, 1, 0);
			}
		}

		private void FormDetachedTab_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (Viewer == null)
			{
				return;
			}

			// Tiles are left open when the owner form closes.
			if (e.CloseReason == CloseReason.FormOwnerClosing)
			{
				return;
			}

			// If the tiles refuse to close, the form stays open and the viewer is kept.
			if (!Builder.CoordinatorViewer.CloseAllTiles(Viewer, true))
			{
				e.Cancel = true;
				return;
			}

			Builder.CoordinatorViewer.DeleteDetachedViewer(Viewer);
		}

		private void FormDetachedTab_KeyUp(object sender, KeyEventArgs e)
		{
			// this handler allows the keyboard to control the app while in fullscreen mode
			switch (e.KeyCode)
			{
				case Keys.Escape:
					// Escape only leaves full screen, while F11 toggles both ways.
					if (!Viewer.IsFullScreen)
					{
						return;
					}

					// toggle fullscreen
					Viewer_FullScreenClicked(Viewer);
					break;
				case Keys.F11:
					// toggle fullscreen
					Viewer_FullScreenClicked(Viewer);
					break;
				case Keys.Delete:
					Builder.CoordinatorViewer.SelectedViewerTilesClose();
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// most of the layout is done in code behind (Viewer instance is added/removed dynamically)
		// so our designer ui is mostly empty
		// The manually created Tooltip assists the user in making selections on the ui
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDetachedTab));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// FormDetachedTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = Builder.TruNavDarkGray;
			this.ClientSize = new System.Drawing.Size(651, 583);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormDetachedTab";
			this.Text = "Detached Viewer";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDetachedTab_FormClosing);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormDetachedTab_KeyUp);
			this.ResumeLayout(false);
		}
	}
}
