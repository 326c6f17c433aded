/*
 * Swaps the displayed image with mouse state: hover on enter and release, pressed on press,
 * InitialImage on leave. While Image is the ImageHidden reference, no swap happens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
	public class PictureBoxPtzArrow : PictureBox
	{
		private bool _supportsCombinedPtz;
		private Image _imageHover;
		private Image _imagePressed;
		private Image _imageHidden;

		public bool SupportsCombinedPtz
		{
			get{ return _supportsCombinedPtz; }
			set{ _supportsCombinedPtz = value; }
		}

		public Image ImageHover
		{
			get{ return _imageHover; }
			set{ _imageHover = value; }
		}

		public Image ImagePressed
		{
			get{ return _imagePressed; }
			set{ _imagePressed = value; }
		}

		public Image ImageHidden
		{
			get{ return _imageHidden; }
			set{ _imageHidden = value; }
		}

		/// <summary>
		/// Hides the base property so that changing it also resets the image; base.Enabled is set
		/// even when the arrow is hidden.
		/// </summary>
		public new bool Enabled
		{
			get{ return base.Enabled;}
			set{
				base.Enabled = value;

				// This is a reference comparison, so if both Image and ImageHidden are null it
				// also returns early.
				if(Image == ImageHidden) return;
				Image = value ? InitialImage : ImageHover;
			}
		}

		public PictureBoxPtzArrow()
		{
			MouseEnter += PictureBoxPtzArrow_MouseEnter;
			MouseLeave += PictureBoxPtzArrow_MouseLeave;
			MouseDown += PictureBoxPtzArrow_MouseDown;
			MouseUp += PictureBoxPtzArrow_MouseUp;
		}

		void PictureBoxPtzArrow_MouseEnter(object sender, EventArgs e)
		{
			// Without a hover image, enter, press and release leave the image unchanged, while
			// leave still resets it.
			if(_imageHover == null)return;
			if(Image == ImageHidden) return;
			Image = _imageHover;
			
		}

		void PictureBoxPtzArrow_MouseLeave(object sender, EventArgs e)
		{
			if(Image == ImageHidden) return;
			Image = InitialImage;
		}
		

		void PictureBoxPtzArrow_MouseDown(object sender, MouseEventArgs e)
		{
			if(Image == ImageHidden) return;
			if(_imageHover == null)return;
			Image = ImagePressed;
		}

		void PictureBoxPtzArrow_MouseUp(object sender, MouseEventArgs e)
		{
			if(Image == ImageHidden) return;
			if(_imageHover == null)return;
			Image = _imageHover;
		}
	}
}
