/*
 * Keeps a rectangular shape control whose four corners can each be dragged to resize it, and saves
 * it to XML and restores it from XML. Corners are kept as vertices divided by Magnification,
 * stored in NormalizedVertices, with one ResizeBox per corner held at the same index of
 * ResizeBoxes in the order top-left, top-right, bottom-right, bottom-left. A drag takes the cursor
 * delta, moves the dragged box and its two neighbours, copies the box centres back into the
 * vertices and recomputes Bounds from them. ToXml and FromXml must agree on element order, because
 * FromXml reads children by position rather than by name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FenvoBex.TruNav.Client
{
    public class ShapeRectangle : ShapePolygon    
    {
        /// <summary>
        /// Smallest width and height, in display pixels, that any corner drag may leave; each drag
        /// handler clamps its delta against it.
        /// </summary>
        private const int MinSize = 15;
        /// <summary>
        /// These four fields refer to the same objects as ResizeBoxes[0] to [3], so each can be
        /// reached by name or by vertex index.
        /// </summary>
        private ResizeBox _boxTopLeft;
        private ResizeBox _boxTopRight;
        private ResizeBox _boxBottomRight;
        private ResizeBox _boxBottomLeft;

        private System.ComponentModel.IContainer components = null;


        public ShapeRectangle()
        {
            InitializeComponent();
        }

        
        /// <summary>
        /// Magnification must be nonzero because each corner is divided by it; a 100x50 rectangle
        /// at magnification 2 is stored as 50x25.
        /// </summary>
        public ShapeRectangle(RectangleF rectangle, float magnification) : this()
        {
            NormalizedVertices.Add(new PointF(rectangle.Left / magnification, rectangle.Top / magnification));
            NormalizedVertices.Add(new PointF(rectangle.Right / magnification, rectangle.Top / magnification));
            NormalizedVertices.Add(new PointF(rectangle.Right / magnification, rectangle.Bottom / magnification));
            NormalizedVertices.Add(new PointF(rectangle.Left / magnification, rectangle.Bottom / magnification));
            this.Magnification = magnification;
            _boxTopLeft = AddResizeBox(NormalizedVertices[0], Cursors.SizeNWSE);
            _boxTopLeft.MouseMove += ResizeBoxTopLeft_MouseMove;
            _boxTopRight = AddResizeBox(NormalizedVertices[1], Cursors.SizeNESW);
            _boxTopRight.MouseMove += ResizeBoxTopRight_MouseMove;
            _boxBottomRight = AddResizeBox(NormalizedVertices[2], Cursors.SizeNWSE);
            _boxBottomRight.MouseMove += ResizeBoxBottomRight_MouseMove;
            _boxBottomLeft = AddResizeBox(NormalizedVertices[3], Cursors.SizeNESW);
            _boxBottomLeft.MouseMove += ResizeBoxBottomLeft_MouseMove;
        }

        /// <summary>
        /// Converts a normalized point back to display coordinates for the box centre; because the
        /// box is appended to ResizeBoxes, the call order fixes its index.
        /// </summary>
        private ResizeBox AddResizeBox(PointF normalizedCenter, Cursor cursor)
        {
            ResizeBox r = new ResizeBox(cursor);
            r.Center = new PointF(normalizedCenter.X * this.Magnification, normalizedCenter.Y * this.Magnification);
            r.Visible = true;
            r.MouseDown += ResizeBox_MouseDown;
            this.ResizeBoxes.Add(r);
            return r;
        }

        /// <summary>
        /// Stores the screen cursor position at press time so the first MouseMove measures its
        /// delta from the press point.
        /// </summary>
        private void ResizeBox_MouseDown(object sender, MouseEventArgs e)
        { 
            MouseLocation = Cursor.Position;
        }

        private void ResizeBoxTopLeft_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse movement with no left button held only hovers over the box and must not resize
            // the shape.
            if (e.Button != MouseButtons.Left)
                return;
            // calculate size
            InvalidateClientArea();
            // Delta since the previous event; MouseLocation is reset on the next line, so each
            // event applies only its own movement.
            Point p = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;
            Rectangle bounds = GetBoundsFromVertices();
            // Dragging top-left right shrinks the width: with width 40 and p.X 30, 40-30=10 is
            // below 15, so p.X becomes 25 and the width ends at exactly 15.
            if (bounds.Width - p.X < MinSize)
                p.X = bounds.Width - MinSize;
            if (bounds.Height - p.Y < MinSize)
                p.Y = bounds.Height - MinSize;
            // Top-left moves on both axes, top-right shares only its Y and bottom-left shares only
            // its X, while bottom-right stays put, so the shape remains an axis-aligned rectangle.
            _boxTopLeft.Center += (Size)p;
            _boxTopRight.Center += new Size(0, p.Y);
            _boxBottomLeft.Center += new Size(p.X, 0);
            SetVertexLocationsFromResizeBoxes();
            InvalidateClientArea();            
            this.Bounds = GetBoundsFromVertices();
            // Repaints the invalidated parent areas at once instead of waiting for the next paint
            // cycle; Parent must not be null.
            this.Parent.Update();
        }

        private void ResizeBoxTopRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // calculate size
             InvalidateClientArea();
            Point p = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;
            Rectangle bounds = GetBoundsFromVertices();
            // On the right edge a positive delta grows the width: with width 40 and p.X -30,
            // 40-30=10 is below 15, so p.X becomes 15-40=-25.
            if (bounds.Width + p.X < MinSize)
                p.X = MinSize - bounds.Width;
            if (bounds.Height - p.Y < MinSize)
                p.Y = bounds.Height - MinSize;
            _boxTopLeft.Center += new Size(0, p.Y);
            _boxTopRight.Center += (Size)p;
            _boxBottomRight.Center += new Size(p.X, 0);
            SetVertexLocationsFromResizeBoxes();
           InvalidateClientArea();            
            this.Bounds = GetBoundsFromVertices();
            this.Parent.Update();
        }

        private void ResizeBoxBottomRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // calculate size
            InvalidateClientArea();
            Point p = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;
            Rectangle bounds = GetBoundsFromVertices();
            if (bounds.Width + p.X < MinSize)
                p.X = MinSize - bounds.Width;
            // On the bottom edge a positive delta grows the height, so the clamp mirrors the
            // top-edge handlers.
            if (bounds.Height + p.Y < MinSize)
                p.Y = MinSize - bounds.Height;
            _boxTopRight.Center += new Size(p.X, 0);
            _boxBottomRight.Center += (Size)p;
            _boxBottomLeft.Center += new Size(0, p.Y);
            SetVertexLocationsFromResizeBoxes();
            InvalidateClientArea();            
            this.Bounds = GetBoundsFromVertices();
            this.Parent.Update();
        }

        private void ResizeBoxBottomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // calculate size
            InvalidateClientArea();
            Point p = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;
            Rectangle bounds = GetBoundsFromVertices();
            if (bounds.Width - p.X < MinSize)
                p.X = bounds.Width - MinSize;
            if (bounds.Height + p.Y < MinSize)
                p.Y = MinSize - bounds.Height;
            // Bottom-left shares its X with top-left and its Y with bottom-right, and top-right
            // stays fixed.
            _boxTopLeft.Center += new Size(p.X, 0);
            _boxBottomRight.Center += new Size(0, p.Y);
            _boxBottomLeft.Center += (Size)p;
            SetVertexLocationsFromResizeBoxes();
            InvalidateClientArea();            
            this.Bounds = GetBoundsFromVertices();
            this.Parent.Update();
        }

        #region helper functions
        /// <summary>
        /// Pairs ResizeBoxes[i] with NormalizedVertices[i] by index, so both lists must hold the
        /// same count in the same corner order.
        /// </summary>
        private void SetVertexLocationsFromResizeBoxes()
        {
            // set normalized vertexand location coordinates
            for (int i = 0; i < NormalizedVertices.Count; i++)
            {
                NormalizedVertices[i] = new PointF(ResizeBoxes[i].Center.X / Magnification, ResizeBoxes[i].Center.Y / Magnification);
            }
            this.Magnification = Magnification;      // to force update of this.Bounds
        }

        /// <summary>
        /// Inverse of SetVertexLocationsFromResizeBoxes: multiplies each normalized vertex by
        /// Magnification to place its box.
        /// </summary>
        private void SetResizeBoxLocationsFromVertices()
        {
            // set  locations
            for (int i = 0; i < NormalizedVertices.Count; i++)
            {
                ResizeBoxes[i].Center = new PointF(NormalizedVertices[i].X * Magnification, NormalizedVertices[i].Y * Magnification);
            }
        }

        /// <summary>
        /// Treats vertex 0 as top-left and vertex 2 as bottom-right: vertices (10,20) and (50,60)
        /// at magnification 2 give left 20, top 40, width 80, height 80, truncated to whole pixels.
        /// </summary>
        private Rectangle GetBoundsFromVertices()
        {
            float left = NormalizedVertices[0].X * Magnification;
            float top = NormalizedVertices[0].Y * Magnification;
            float width = (NormalizedVertices[2].X * Magnification - left);
            float height = (NormalizedVertices[2].Y * Magnification - top);
            return Rectangle.Truncate(new RectangleF(left, top, width, height));
        }

        private void InvalidateClientArea()
        {
            // Marks the parent area under the current Bounds for repainting; drag handlers call it
            // before and after moving corners so the old and new areas both redraw.
            this.Parent.Invalidate(this.Bounds);
        }


        #endregion helper functions

        #region serialization
        public override string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("<ShapeRectangle Id=\"{0}\">", Id);
            // Escapes XML special characters in the tooltip so the text cannot break the element
            // structure.
            builder.AppendFormat("<Title>{0}</Title>", System.Security.SecurityElement.Escape(TooltipText));
            builder.AppendFormat("<FillColor>{0}</FillColor>", FillColor.ToArgb());
            builder.AppendFormat("<Bounds x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\"></Bounds>", this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height);
            builder.AppendFormat("<Vertices>",  new object[0]);
            for (int i = 0; i < this.NormalizedVertices.Count; i++)
            {
                // Writes vertices in normalized form with invariant culture so the decimal
                // separator is always a period, together with each box's cursor.
                builder.AppendFormat(CultureInfo.InvariantCulture, "<Vertex x=\"{0}\" y=\"{1}\" cursor=\"{2}\"></Vertex>", NormalizedVertices[i].X, NormalizedVertices[i].Y, ResizeBoxes[i].Cursor);
            }
            builder.AppendFormat("</Vertices>",  new object[0]);
            builder.Append("</ShapeRectangle>");
            return builder.ToString();
        }

        public override void FromXml(XmlNode shapeNode)
        {
            // A null node leaves the shape unchanged.
            if (shapeNode == null)
                return;
            Id = int.Parse(shapeNode.Attributes["Id"].Value);
            // Title, FillColor, Bounds and Vertices are read by sibling position, so they must
            // appear in the order ToXml writes them.
            XmlNode node = shapeNode.FirstChild;
            TooltipText = node.InnerText;
            node = node.NextSibling;
            FillColor = Color.FromArgb(int.Parse(node.InnerText));
            node = node.NextSibling;
            int x = int.Parse(node.Attributes["x"].Value);
            int y = int.Parse(node.Attributes["y"].Value);
            int width = int.Parse(node.Attributes["width"].Value);
            int height = int.Parse(node.Attributes["height"].Value);
            Bounds = new Rectangle(x, y, width, height);
            node = node.NextSibling;
            node = node.FirstChild;
            // An empty Vertices element returns after restoring Bounds, leaving the existing
            // vertices and boxes in place.
            if (node == null)
                return;

            NormalizedVertices.Clear();
            // restore resize boxes
            ResizeBoxes.Clear();
            while (node != null)
            {
                float vertexX = Marker.ParseFloat(node.Attributes["x"].Value);
                float vertexY = Marker.ParseFloat(node.Attributes["y"].Value);
                Cursor cursor = GetCursorFromNode(node.Attributes["cursor"].Value);
                PointF center = new PointF(vertexX, vertexY);
                NormalizedVertices.Add(center);
                ResizeBox r = new ResizeBox(cursor);
                r.MouseDown += ResizeBox_MouseDown;
                r.Center = center;
                ResizeBoxes.Add(r);
                node = node.NextSibling;
            }
            // Expects at least four Vertex children in top-left, top-right, bottom-right,
            // bottom-left order, matching the handlers hooked here.
            _boxTopLeft = ResizeBoxes[0];
            _boxTopLeft.MouseMove += ResizeBoxTopLeft_MouseMove;
            _boxTopRight = ResizeBoxes[1];
            _boxTopRight.MouseMove += ResizeBoxTopRight_MouseMove;
            _boxBottomRight = ResizeBoxes[2];
            _boxBottomRight.MouseMove += ResizeBoxBottomRight_MouseMove;
            _boxBottomLeft = ResizeBoxes[3];
            _boxBottomLeft.MouseMove += ResizeBoxBottomLeft_MouseMove;
        }
        #endregion serialization

        /// <summary> 
            /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so only the base disposal does work
            // unless something else sets it.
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
            // ShapeRectangle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ShapeRectangle";
            this.ResumeLayout(false);

        }

        #endregion

    }
}
