/*
 * Overlays a transparent WinForms frame on a target control so the user can drag the target or
 * resize it from four corner handles, and defines the handle control and a transparent Shape base
 * class. ResizableFrame, when built with a target, adds itself and four ResizeBox handles to the
 * target's parent, each handle centred on a corner of the frame. A mouse-down on the frame or on a
 * handle records the screen cursor position. Each left-button mouse-move then takes the delta from
 * that stored point, resets the point, and applies the delta to the target's location or size.
 * After that the frame and handles are re-synced and the parent region is repainted. Shape holds a
 * drawing path, a fill colour, a tooltip, selection handles and bounds stored divided by a
 * magnification factor, with virtual XML save/load hooks that do nothing here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Handles, target and parent registration are set up only by the constructor that takes a
    /// target, and every drag and resize handler reads Target and Target.Parent.
    /// </summary>
    public class ResizableFrame : UserControl
    {
        /// <summary>
        /// Smallest width or height, in pixels, that the corner handlers let the target shrink to.
        /// </summary>
        const int MinSize = 15;
        /// <summary>
        /// Screen-coordinate cursor position at the last mouse-down or processed move; each move
        /// handler overwrites it, so deltas are incremental steps rather than offsets from where
        /// the drag began.
        /// </summary>
        Point _mouseLocation;
        public Point MouseLocation
        {
            get { return _mouseLocation; }
            set { _mouseLocation = value; }
        }

        #region 'array list of ResizeBoxes'
        /// <summary>
        /// Filled by the constructor in the order top-left, top-right, bottom-right, bottom-left;
        /// Selected and the frame-drag handler iterate over all of them.
        /// </summary>
        List<ResizeBox> _resizeBoxes = new List<ResizeBox>();
        public List<ResizeBox> ResizeBoxes
        {
            get { return _resizeBoxes; }
        }
        #endregion
        #region 'target'
        ResizeBox _boxTopLeft;
        ResizeBox _boxTopRight;
        ResizeBox _boxBottomLeft;
        ResizeBox _boxBottomRight;
        Control _target;
        public Control Target
        {
            get { return _target; }
        }
        #endregion
        #region 'frame bounds'
        /// <summary>
        /// Target bounds grown by one pixel on each side, or empty with no target; a target at
        /// (10,20) sized 100x50 gives (9,19) sized 102x52.
        /// </summary>
        Rectangle FrameBounds
        {
            get
            {
                if (Target == null) return Rectangle.Empty;
                Rectangle bounds = Target.Bounds;
                bounds.Inflate(1, 1);
                return bounds;
            }
        }
        #endregion
        #region 'painted area'
        /// <summary>
        /// One more pixel around FrameBounds; in the example above this is (8,18) sized 104x54, in
        /// parent coordinates, used as the invalidation region.
        /// </summary>
        Rectangle AreaPainted
        {
            get
            {
                Rectangle bounds = FrameBounds;
                bounds.Inflate(1, 1);
                return bounds;
            }
        }
        #endregion
        #region 'selected'
        /// <summary>
        /// Reads only the top-left handle, relying on the setter keeping all four handles equally
        /// visible.
        /// </summary>
        public bool Selected
        {
            get { return _boxTopLeft.Visible; }
            set
            {
                foreach (ResizeBox box in ResizeBoxes) box.Visible = value;
            }
        }
        #endregion

        public ResizableFrame()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The target must already have a parent, since the frame and its handles are added to
        /// Target.Parent.Controls; the frame starts with exactly the target's bounds.
        /// </summary>
        public ResizableFrame(Control target)
            : this()
        {
            Bounds = target.Bounds;
            _target = target;

            _boxTopLeft = new ResizeBox(System.Windows.Forms.Cursors.SizeNWSE);
            _boxTopLeft.MouseDown += new MouseEventHandler(ResizeBox_MouseDown);
            _boxTopLeft.MouseMove += new MouseEventHandler(ResizeBoxTopLeft_MouseMove);
            ResizeBoxes.Add(_boxTopLeft);

            _boxTopRight = new ResizeBox(System.Windows.Forms.Cursors.SizeNESW);
            _boxTopRight.MouseDown += new MouseEventHandler(ResizeBox_MouseDown);
            _boxTopRight.MouseMove += new MouseEventHandler(ResizeBoxTopRight_MouseMove);
            ResizeBoxes.Add(_boxTopRight);

            _boxBottomRight = new ResizeBox(System.Windows.Forms.Cursors.SizeNWSE);
            _boxBottomRight.MouseDown += new MouseEventHandler(ResizeBox_MouseDown);
            _boxBottomRight.MouseMove += new MouseEventHandler(ResizeBoxBottomRight_MouseMove);
            ResizeBoxes.Add(_boxBottomRight);

            _boxBottomLeft = new ResizeBox(System.Windows.Forms.Cursors.SizeNESW);
            _boxBottomLeft.MouseDown += new MouseEventHandler(ResizeBox_MouseDown);
            _boxBottomLeft.MouseMove += new MouseEventHandler(ResizeBoxBottomLeft_MouseMove);
            ResizeBoxes.Add(_boxBottomLeft);

            // The frame is added and raised first, then each handle is added and raised, so the
            // z-order ends as handles above the frame, and the frame above the target.
            Target.Parent.Controls.Add(this);
            BringToFront();
            PositionResizeBoxes();
            foreach (ResizeBox box in ResizeBoxes)
            {
                Target.Parent.Controls.Add(box);
                box.BringToFront();
            }
        }

        /// <summary>
        /// Centres each handle on a corner of this frame's Bounds in parent coordinates; with an
        /// 8x8 box, a corner at (110,70) puts the box's Location at (106,66).
        /// </summary>
        private void PositionResizeBoxes()
        {
            _boxTopLeft.Center = new PointF(Bounds.Left, Bounds.Top);
            _boxTopRight.Center = new PointF(Bounds.Right, Bounds.Top);
            _boxBottomRight.Center = new PointF(Bounds.Right, Bounds.Bottom);
            _boxBottomLeft.Center = new PointF(Bounds.Left, Bounds.Bottom);
        }

        #region 'control look & feel'

        /// <summary>
        /// WS_EX_TRANSPARENT makes Windows paint siblings beneath the frame first, so with the
        /// empty OnPaintBackground the target stays visible through it.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; //WS_EX_TRANSPARENT
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //do not paint background, for transparency
        }

        #endregion

        #region 'resize box mouse events'

        /// <summary>
        /// Sets the reference point so the first move after the press measures from where the
        /// button went down.
        /// </summary>
        private void ResizeBox_MouseDown(object sender, MouseEventArgs e)
        {
            MouseLocation = Cursor.Position;
        }

        /// <summary>
        /// Dragging the top-left handle right or down shrinks the target and moves its left and top
        /// edges by the same amount, keeping the bottom-right corner fixed.
        /// </summary>
        private void ResizeBoxTopLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // The old area is invalidated before the bounds change and the new area after, so both
            // the vacated and the newly covered pixels are repainted.
            InvalidateClientArea();

            Point mouseDelta = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;

            // Clamps the delta so the size never drops below MinSize: with width 20 and delta.X
            // 10, 20-10 is under 15, so delta.X becomes 5, width ends at 15 and Left moves by 5.
            if ((Target.Width - mouseDelta.X) < MinSize) mouseDelta.X = Target.Width - MinSize;
            if ((Target.Height - mouseDelta.Y) < MinSize) mouseDelta.Y = Target.Height - MinSize;
            Target.Width -= mouseDelta.X;
            Target.Left += mouseDelta.X;
            Target.Height -= mouseDelta.Y;
            Target.Top += mouseDelta.Y;

            Bounds = Target.Bounds;
            PositionResizeBoxes();
            InvalidateClientArea();

            // Forces the invalidated regions to paint now, so the outline follows the cursor
            // during the drag instead of waiting for the message queue.
            Target.Parent.Update();
        }

        /// <summary>
        /// X grows the width to the right while Y moves the top edge with the bottom fixed; Left is
        /// never changed here.
        /// </summary>
        private void ResizeBoxTopRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            InvalidateClientArea();

            Point mouseDelta = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;

            // With width 20 and delta.X -10 the result would be 10, so delta.X becomes 15-20 = -5
            // and width ends at 15.
            if ((Target.Width + mouseDelta.X) < MinSize) mouseDelta.X = MinSize - Target.Width;
            if ((Target.Height - mouseDelta.Y) < MinSize) mouseDelta.Y = Target.Height - MinSize;
            Target.Width += mouseDelta.X;
            Target.Height -= mouseDelta.Y;
            Target.Top += mouseDelta.Y;

            Bounds = Target.Bounds;
            PositionResizeBoxes();
            InvalidateClientArea();

            Target.Parent.Update();
        }

        /// <summary>
        /// Mirror of the top-right case: X moves the left edge with the right edge fixed, and Y
        /// grows the height downward.
        /// </summary>
        private void ResizeBoxBottomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            InvalidateClientArea();

            Point mouseDelta = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;

            if ((Target.Width - mouseDelta.X) < MinSize) mouseDelta.X = Target.Width - MinSize;
            // With height 20 and delta.Y -10, delta.Y becomes -5 so height ends at MinSize.
            if ((Target.Height + mouseDelta.Y) < MinSize) mouseDelta.Y = MinSize - Target.Height;
            Target.Width -= mouseDelta.X;
            Target.Left += mouseDelta.X;
            Target.Height += mouseDelta.Y;

            Bounds = Target.Bounds;
            PositionResizeBoxes();
            InvalidateClientArea();

            Target.Parent.Update();
        }

        /// <summary>
        /// Only width and height change, so the target's Location stays where it is.
        /// </summary>
        private void ResizeBoxBottomRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            InvalidateClientArea();

            Point mouseDelta = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;

            if ((Target.Width + mouseDelta.X) < MinSize) mouseDelta.X = MinSize - Target.Width;
            if ((Target.Height + mouseDelta.Y) < MinSize) mouseDelta.Y = MinSize - Target.Height;
            Target.Width += mouseDelta.X;
            Target.Height += mouseDelta.Y;

            Bounds = Target.Bounds;
            PositionResizeBoxes();
            InvalidateClientArea();

            Target.Parent.Update();
        }

        /// <summary>
        /// Invalidates the parent rather than this control because the frame, target and handles
        /// are siblings, and AreaPainted is in the parent's coordinates.
        /// </summary>
        private void InvalidateClientArea()
        {
            Target.Parent.Invalidate(AreaPainted);
        }

        #endregion
        #region 'mouse events'
        /// <summary>
        /// Dragging the frame body moves the target and handles by the step but not the frame
        /// itself; the frame's Location catches up in the mouse-up handler.
        /// </summary>
        private void ResizableFrame_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // Both points are cast to Size so the difference is a Size that can be added to a
            // Point; a cursor going from (100,100) to (104,97) gives (4,-3).
            Size mouseDelta = (Size)Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;

            InvalidateClientArea();
            Target.Location += mouseDelta;
            InvalidateClientArea();

            foreach (ResizeBox box in ResizeBoxes) box.Location += mouseDelta;

            Target.Parent.Update();
        }

        private void ResizableFrame_MouseDown(object sender, MouseEventArgs e)
        {
            MouseLocation = Cursor.Position;
        }

        /// <summary>
        /// Brings the frame back over the moved target and repaints the target.
        /// </summary>
        private void ResizableFrame_MouseUp(object sender, MouseEventArgs e)
        {
            Location = Target.Location;
            Target.Refresh();
        }
        #endregion

        #region 'component generated code'
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ResizableFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.Name = "ResizableFrame";
            this.Size = new System.Drawing.Size(139, 91);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ResizableFrame_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ResizableFrame_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ResizableFrame_MouseUp);
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Small white bordered square, 8x8 from the designer, positioned by its centre, with a context
    /// menu whose one item raises Delete.
    /// </summary>
    public class ResizeBox : UserControl
    {
        PointF _center;
        public PointF Center
        {
            get { return _center; }
            set
            {
                _center = value;

                // Subtracts half the size using integer division, then truncates; a centre of
                // (50.7,20) with width 8 gives x = (int)46.7 = 46.
                int x = (int)(_center.X - (Width / 2));
                int y = (int)(_center.Y - (Height) / 2);

                Location = new Point(x, y);
            }
        }

        public ResizeBox(Cursor cursor) : base()
        {
            InitializeComponent();
            Cursor = cursor;
        }

        /// <summary>
        /// Truncates the point to integers and tests it against Bounds, which is in the parent's
        /// coordinates.
        /// </summary>
        public bool Contains(PointF point)
        {
            return Bounds.Contains((int)point.X, (int)point.Y);
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            FireDelete();
        }

        public delegate void ResizeBoxHandler(ResizeBox box);
        public event ResizeBoxHandler Delete;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes this box to the subscribers.
        /// </summary>
        private void FireDelete()
        {
            if (Delete == null)
                return;

            Delete(this);
        }

        #region 'component generated code'
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(143, 26);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new System.Drawing.Size(142, 22);
            this.toolStripMenuItemDelete.Text = "Delete Vertex";
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // ResizeBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Name = "ResizeBox";
            this.Size = new System.Drawing.Size(8, 8);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Transparent base control for drawn shapes; subclasses override the virtual members to draw,
    /// scale and serialize.
    /// </summary>
    public class Shape : UserControl
    {
        #region "Constant"
        public const int DefaultOpacity = 85;
        #endregion

        #region 'Member Variables
        /// <summary>
        /// Path for subclasses to build an outline in; the default fill is lime at alpha 85 out of
        /// 255.
        /// </summary>
        protected System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
        protected Color _fillColor = Color.FromArgb(DefaultOpacity, Color.Lime);

        #endregion
        #region 'Properties'
        int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        string _tooltipText;
        public string TooltipText
        {
            get { return _tooltipText; }
            // Re-applies through SetTooltip with the stored tooltip, so text set before any
            // tooltip exists is kept and shown once SetTooltip receives one.
            set
            {
                _tooltipText = value;
                SetTooltip(_tooltip);
            }
        }

        ToolTip _tooltip;
        public virtual void SetTooltip(ToolTip tooltip)
        {
            // The tooltip is stored even when null, which the TooltipText setter relies on before
            // one is assigned.
            _tooltip = tooltip;
            if (tooltip == null) return; //initializing
            tooltip.SetToolTip(this, TooltipText);
        }

        //Mouse Location (for drag)
        Point _mouseLocation;
        public Point MouseLocation
        {
            get { return _mouseLocation; }
            set { _mouseLocation = value; }
        }

        //fill color
        public virtual Color FillColor
        {
            get { return _fillColor; }
            // Refresh repaints immediately so the new colour shows at once.
            set
            {
                _fillColor = value;
                this.Refresh();
            }
        }

        //magnification
        protected float _magnification = 0;
        /// <summary>
        /// Routed through SetMagnification so subclasses can react to zoom changes; the field
        /// starts at 0, so it must be set before SetBounds, whose float divisions would otherwise
        /// give infinities or NaN.
        /// </summary>
        public virtual float Magnification
        {
            get { return _magnification; }
            set { SetMagnification(value); }
        }

        List<ResizeBox> _resizeBoxes = new List<ResizeBox>();
        [Browsable(false)]
        public virtual List<ResizeBox> ResizeBoxes
        {
            get { return _resizeBoxes; }
        }

        [Browsable(false)]
        public virtual bool Selected
        {
            // Treated as unselected when there are no handles; otherwise the first handle's
            // visibility stands for all of them.
            get
            {
                if (_resizeBoxes.Count <= 0) return false;
                return _resizeBoxes[0].Visible;
            }
            set
            {
                // Ignored without a parent or when unchanged. With an empty handle list Selected
                // stays false, so the cursor is set to Default rather than Hand.
                if (Parent == null) return;
                if (value == Selected) return;
                foreach (ResizeBox box in _resizeBoxes)
                    box.Visible = value;
                Cursor = (Selected ? Cursors.Hand : Cursors.Default);
            }
        }

        /// <summary>
        /// Bounds divided by Magnification, so they stay independent of the current zoom.
        /// </summary>
        RectangleF _normalizedBounds;
        public RectangleF NormalizedBounds
        {
            get { return _normalizedBounds; }
            set { _normalizedBounds = value; }
        }
        #endregion

        #region "New 'hide/remove control properties for smart marker'"

        /// <summary>
        /// These overrides only pass through to the base class and exist to carry attributes: they
        /// hide the properties from the property grid, and BackColor and TabIndex are also kept out
        /// of designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        [Browsable(false)]
        public new BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        [Browsable(false)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        [Browsable(false)]
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new int TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        [Browsable(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        #endregion



        /// <summary>
        /// Selectable lets the shape take focus.
        /// </summary>
        public Shape() : base()
        {
            InitializeComponent();
            SetStyle(ControlStyles.Selectable, true);
        }

        #region 'control look & feel'

        /// <summary>
        /// Same transparency style as ResizableFrame, so content under the shape shows through.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; //WS_EX_TRANSPARENT
                return cp;
            }
        }
        #endregion

        #region 'virtual stuff'

        /*We normalized the bounds so that we can apply the magnification later on.
         We can't keep the magnification value while drawing the bounding rectangle 
         because we need to adjust the size of the vertices (when there's zooming in/out).*/

        public virtual void SetBounds(RectangleF bounds)
        {
            // At magnification 2, bounds (20,40,100,60) are stored as (10,20,50,30).
            NormalizedBounds = new RectangleF(bounds.Left / Magnification, bounds.Top / Magnification, bounds.Width / Magnification,
                bounds.Height / Magnification);
        }

        protected virtual void SetMagnification(float magnification)
        {
            _magnification = magnification;
        }

        /// <summary>
        /// Base shapes serialize to an empty string, and FromXml below reads nothing.
        /// </summary>
        public virtual string ToXml()
        {
            return string.Empty;
        }

        public virtual void FromXml(System.Xml.XmlNode ShapeNode)
        {
        }

        /// <summary>
        /// Maps stored cursor names back to cursors; any string not listed, including null, gives
        /// SizeAll.
        /// </summary>
        protected Cursor GetCursorFromNode(string attribute)
        {
            switch (attribute)
            {
                case "[Cursor: SizeNWSE]":
                    return Cursors.SizeNWSE;
                case "[Cursor: SizeNS]":
                    return Cursors.SizeNS;
                case "[Cursor: SizeNESW]":
                    return Cursors.SizeNESW;
                case "[Cursor: SizeWE]":
                    return Cursors.SizeWE;
                default:
                    return Cursors.SizeAll;
            }
        }

        #endregion

        #region Smart Marker Shape: Designer code
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Shape
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "Shape";
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
