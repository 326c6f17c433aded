/*
 * Draws a two-part switch itself: the left half carries the off text, the right half the on text.
 * The half matching the current state is filled with the on colour and lettered in black, while
 * the other half gets the off colour and white text. Changing State or either text repaints at
 * once; changing a colour takes effect at the next repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A two-state switch (e.g. Live | Playback). A click flips the state before Click is raised.
    /// </summary>
    public class SwitchButton : Control
    {
        public enum ButtonState
        {
            Off,
            On
        }

        /// <summary>
        /// Starts at Off, the first enum member.
        /// </summary>
        private ButtonState _state;
        private string _stateOffText = "Off";
        private string _stateOnText = "On";

        public SwitchButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            ColorOn = Color.White;
            ColorOff = Color.Gray;
            ColorDisabled = Color.DimGray;
        }

        public Color ColorOn { get; set; }
        public Color ColorOff { get; set; }
        public Color ColorDisabled { get; set; }

        public string StateOffText
        {
            get { return _stateOffText; }
            set { _stateOffText = value; Invalidate(); }
        }

        public string StateOnText
        {
            get { return _stateOnText; }
            set { _stateOnText = value; Invalidate(); }
        }

        public ButtonState State
        {
            get { return _state; }
            set { _state = value; Invalidate(); }
        }

        public void EnableControls(bool enable)
        {
            Enabled = enable;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            // Flipping before base.OnClick means Click handlers already see the new state.
            State = _state == ButtonState.On ? ButtonState.Off : ButtonState.On;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            Rectangle left = new Rectangle(0, 0, Width / 2, Height - 1);
            // For a width of 101 the left half covers x 0 to 49 (width 50) and the right half
            // starts at 50 with width 101 - 50 - 1 = 50.
            Rectangle right = new Rectangle(Width / 2, 0, Width - Width / 2 - 1, Height - 1);
            // When disabled both halves get ColorDisabled, so the state shows only through the
            // text colour.
            Color on = Enabled ? ColorOn : ColorDisabled;
            Color off = Enabled ? ColorOff : ColorDisabled;
            using (Brush offBrush = new SolidBrush(_state == ButtonState.Off ? on : off))
            using (Brush onBrush = new SolidBrush(_state == ButtonState.On ? on : off))
            {
                e.Graphics.FillRectangle(offBrush, left);
                e.Graphics.FillRectangle(onBrush, right);
            }
            TextRenderer.DrawText(e.Graphics, _stateOffText, Font, left, _state == ButtonState.Off ? Color.Black : Color.White);
            TextRenderer.DrawText(e.Graphics, _stateOnText, Font, right, _state == ButtonState.On ? Color.Black : Color.White);
        }
    }
}
