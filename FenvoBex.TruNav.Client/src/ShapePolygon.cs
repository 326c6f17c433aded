using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace FenvoBex.TruNav.Client {

    /// <summary>
    /// A moveable polygon vector graphic
    /// The purpose of this file is to create moveable polygon shapes
    /// Create you shape, you can add shapes
    /// The created shapes can be moved
    /// </summary>
    public partial class ShapePolygon : Shape {
        #region Members
        private ColorDialog _colorDialog;

        protected List<PointF> NormalizedVertices {
            get {
                return _normalizedVertices;
            }
        }
        public int NumberOfVertices {
            get {
                return NormalizedVertices.Count;
            }
        }

        private List<PointF> _normalizedVertices = new List<PointF>();

        #endregion
        #region Private Methods

        /// <summary>
        /// Constructor #1
        /// </summary>
        public ShapePolygon() {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor #2
        /// </summary>
        /// <param name="points"></param>
        /// <param name="magnification"></param>
        public ShapePolygon(List<PointF> points, float magnification)
            : this() {
            // A closed area needs at least three corners, so shorter or null point lists are
            // refused before anything is stored.
            if (points == null || points.Count < 3) {
                throw new Exception("Not enough points to describe a closed polygonal area");
            }

            foreach (PointF point in points) {
                // Vertices are stored divided by the magnification so they can be rescaled later;
                // at magnification 2 the point (40, 20) is stored as (20, 10).
                NormalizedVertices.Add(new PointF(point.X / magnification, point.Y / magnification));
                AddResizeBox(point);
            }
            // Setting the magnification last builds the region and box positions from the vertices
            // added above.
            Magnification = magnification;

        }

        /// <summary>
        /// The setMagnification method of the ShapePolygon
        /// </summary>
        /// <param name="magnification"></param>
        protected override void SetMagnification(float magnification) {

            //get rid of the hi-lited region
            this.Invalidate(this.Region);

            // This must be stored before the loop, because the loop scales through the
            // Magnification property.
            _magnification = magnification;
            List<PointF> points = new List<PointF>();
            foreach (PointF point in NormalizedVertices) {
                float newX = point.X * Magnification;
                float newY = point.Y * Magnification;
                points.Add(new PointF(newX, newY));
            }

            gp = new GraphicsPath();
            gp.AddPolygon(points.ToArray());
            // The region clips the control to the polygon, so only the filled area takes mouse
            // input and paints.
            this.Region = new Region(gp);

            //repaint the shape (not hi-lited)
            this.Invalidate(this.Region);

            // With no resize boxes yet, only the region is rebuilt and nothing more needs placing.
            if (ResizeBoxes.Count == 0) {
                return;
            }
            // Resize boxes and vertices are kept paired by index, and the loop below depends on
            // that.
            if (ResizeBoxes.Count != NormalizedVertices.Count) {
                throw new Exception("ResizeBox count doesn't match vertex count");
            }
            for (int i = 0; i < points.Count; i++) {
                ResizeBoxes[i].Center = points[i];
            }
            this.Update();
        }

        /// <summary>
        /// For each indexed point in ResizeBoxes add to the panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Shape_Load(object sender, EventArgs e) {

            // Boxes go on the parent rather than on this control, so the polygon region does not
            // clip them.
            foreach (ResizeBox box in ResizeBoxes) {
                Parent.Controls.Add(box);
            }
        }

        /// <summary>
        /// Adds a resize box to the polygonal area
        /// </summary>
        /// <param name="center"></param>
        private void AddResizeBox(PointF center) {
            ResizeBox box = new ResizeBox(Cursors.SizeAll);
            box.Visible = true;
            box.Delete += ResizeBox_Delete;
            box.MouseDown += new MouseEventHandler(ResizeBox_MouseDown);
            box.MouseMove += new MouseEventHandler(ResizeBox_MouseMove);
            box.MouseUp += new MouseEventHandler(ResizeBox_MouseUp);
            // The box centre is kept in screen scale, while the vertex list holds the unscaled
            // value.
            box.Center = new PointF(center.X * Magnification, center.Y * Magnification);
            ResizeBoxes.Add(box);
        }

        /// <summary>
        /// Finds which vertex of the polygon associated with this ResizeBox.  -1 if not found
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        protected virtual int VertexNumberOfResizeBox(ResizeBox box) {
            // A box is matched to a vertex by position, so this is only reliable before a drag
            // moves the box away from its vertex.
            for (int i = 0; i < ResizeBoxes.Count; i++) {
                PointF normalizedCenter = new PointF(NormalizedVertices[i].X * Magnification, NormalizedVertices[i].Y * Magnification);
                if (box.Contains(normalizedCenter)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes the polygon corner associated with the particular ResizeBox being deleted.
        /// Since we enforce closure, we remove the line as well.
        /// </summary>
        /// <param name="box"></param>
        private void ResizeBox_Delete(ResizeBox box) {

            // Boxes from another shape are ignored.
            if (ResizeBoxes.Contains((ResizeBox)box) == false) {
                return;
            }

            // Three corners is the minimum for a closed area, so deleting below that is refused.
            if (ResizeBoxes.Count <= 3) {
                return;
            }

            // Tag holds the vertex index recorded on the last mouse press.
            int boxNumber = (int)box.Tag;

            NormalizedVertices.RemoveAt(boxNumber);
            ResizeBoxes.Remove(box);
            // Reassigning the current magnification rebuilds the region and moves the remaining
            // boxes onto the new vertex list.
            Magnification = Magnification;

            Parent.Controls.Remove(box);
        }

        /// <summary>
        /// Resize box MouseDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResizeBox_MouseDown(object sender, MouseEventArgs e) {
            // Screen coordinates are used so the movement stays consistent while the box itself
            // moves under the cursor.
            MouseLocation = Cursor.Position;


            if (sender is ResizeBox == false) {
                return;
            }


            foreach (ResizeBox box in ResizeBoxes) {
                // Every box is indexed now, while all boxes still sit on their vertices; MouseUp
                // and Delete read these tags.
                box.Tag = VertexNumberOfResizeBox(box);

            }
        }

        /// <summary>
        /// Resize box MouseMove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResizeBox_MouseMove(object sender, MouseEventArgs e) {
            // Boxes move only while the left button is held.
            if (!Control.MouseButtons.HasFlag(MouseButtons.Left)) {
                return;
            }

            Point mouseDelta = Cursor.Position - (Size)MouseLocation;

            ResizeBox box = sender as ResizeBox;
            if (box == null) {
                return;
            }

            if (NormalizedVertices.Count < 3) {
                return;
            }

            // Only the box moves during the drag; its vertex is written when the button is
            // released.
            box.Center += (Size)mouseDelta;

            MouseLocation = Cursor.Position;
        }

        /// <summary>
        /// Resize box MouseUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResizeBox_MouseUp(object sender, MouseEventArgs e) {
            ResizeBox box = sender as ResizeBox;
            if (box == null) {
                return;
            }

            int number = (int)box.Tag;
            // A box that matched no vertex at press time is left out of the update.
            if (number < 0)
                return;

            // Box centres are in screen scale; at magnification 2 a centre of (60, 30) becomes the
            // vertex (30, 15).
            NormalizedVertices[number] = new PointF(box.Center.X / Magnification, box.Center.Y / Magnification);
            Magnification = Magnification;
        }

        /// <summary>
        /// Override the background render, make it non-existant
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e) {
            //do not paint the background
        }

        /// <summary>
        /// Override the OnPaint method so that it fills the region 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e) {
            if (NormalizedVertices.Count == 0) {
                return;
            }

            // The brush is disposed after every paint.
            using (Brush brush = new System.Drawing.SolidBrush(FillColor)) {
                e.Graphics.FillRegion(brush, Region);
            }
        }

        protected virtual void Shape_MouseDown(object sender, MouseEventArgs e) {
            MouseLocation = Cursor.Position;
        }

        protected virtual void Shape_MouseMove(object sender, MouseEventArgs e) {
            if (!Control.MouseButtons.HasFlag(MouseButtons.Left)) {
                return;
            }

            // An unchanged cursor position would produce a zero move, so the redraw is skipped.
            if (Cursor.Position == MouseLocation) {
                return;
            }

            Point mouseDelta = Cursor.Position - (Size)MouseLocation;
            MouseLocation = Cursor.Position;

            for (int i = 0; i < NormalizedVertices.Count; i++) {
                // The drag is in screen pixels; a 10 pixel move at magnification 2 shifts each
                // stored vertex by 5.
                SizeF size = new SizeF(mouseDelta.X / Magnification, mouseDelta.Y / Magnification);
                NormalizedVertices[i] = NormalizedVertices[i] + size;
                // Boxes are in screen scale, so they take the unscaled pixel delta.
                ResizeBoxes[i].Center = ResizeBoxes[i].Center + (Size)mouseDelta;
            }

            //get rid of the hi-lited region
            this.Invalidate(this.Region);

            // The path is translated so that it matches the moved vertices before the region is
            // rebuilt.
            Matrix gpMatrix = new Matrix();
            gpMatrix.Translate(mouseDelta.X, mouseDelta.Y);
            gp.Transform(gpMatrix);
            Magnification = Magnification;


            this.Update();
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Takes the closest line segment to the particular point and divides it into two,
        /// adding a vertex to the figure.
        /// </summary>
        /// <param name="point"></param>
        public virtual void AddVertex(PointF point) {
            if (NormalizedVertices == null) {
                return;
            }
            int insertionIndex = 0;
            float insertionDistance = float.MaxValue;
            for (int i = 0; i < NormalizedVertices.Count; i++) {
                // The last vertex wraps to the first, so the closing edge is also tested.
                int j = (i + 1) % NormalizedVertices.Count;
                float distance = FindDistanceToSegment(NormalizedVertices[i], NormalizedVertices[j], point);
                if (distance < insertionDistance) {
                    insertionDistance = distance;
                    // Inserting at j puts the new vertex between i and j, which splits the nearest
                    // edge.
                    insertionIndex = j;
                }
            }

            AddResizeBox(point);
            if (Parent != null) {
                Parent.Controls.Add(ResizeBoxes[ResizeBoxes.Count - 1]);
            }
            NormalizedVertices.Insert(insertionIndex, point);
            Magnification = Magnification;
        }

        /// <summary>
        /// Find the distance from a line segment to a point
        /// </summary>
        /// <param name="segmentStart"></param>
        /// <param name="segmentEnd"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual float FindDistanceToSegment(PointF segmentStart, PointF segmentEnd, PointF point) {
            float vectorX, vectorY;
            // A zero-length edge would divide by zero below, so the plain point distance is
            // returned.
            if (segmentStart == segmentEnd) {
                vectorX = point.X - segmentStart.X;
                vectorY = point.Y - segmentStart.Y;
                return (float)Math.Sqrt(vectorX * vectorX + vectorY * vectorY);
            }
            //The line extending the segment is parameterized as P1 + t (P2 - P1).
            //The parameter t is 0 at P1 and 1 at P2
            //To establish the projection of point P3 onto the line extending through the segment, we find the value of t for which P3 - P1 + t(P2-P1) has a minimum length.
            vectorX = segmentEnd.X - segmentStart.X;
            vectorY = segmentEnd.Y - segmentStart.Y;
            // For an edge from (0,0) to (10,0) and the point (5,3), t is 0.5 and the distance is
            // 3.
            float t = ((point.X - segmentStart.X) * vectorX + (point.Y - segmentStart.Y) * vectorY) / (vectorX * vectorX + vectorY * vectorY);
            // A t outside 0 to 1 means the nearest point is an end of the edge.
            if (t < 0) {
                //off the segment line to the left
                vectorX = point.X - segmentStart.X;
                vectorY = point.Y - segmentStart.Y;
            } else if (t > 1) {
                //off the segment line to the right
                vectorX = point.X - segmentEnd.X;
                vectorY = point.Y - segmentEnd.Y;
            } else {
                PointF testPoint = new PointF(segmentStart.X + t * vectorX, segmentStart.Y + t * vectorY);
                vectorX = point.X - testPoint.X;
                vectorY = point.Y - testPoint.Y;
            }
            return (float)Math.Sqrt(vectorX * vectorX + vectorY * vectorY);
        }

        #endregion
        #region XML
        protected virtual void colorToolStripMenuItem_Click(object sender, EventArgs e) {
            if (_colorDialog == null) {
                _colorDialog = new ColorDialog();
            }
            if (_colorDialog.ShowDialog() != DialogResult.OK) {
                return;
            }

            FillColor = _colorDialog.Color;

        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem colorToolStripMenuItem;
        private System.Windows.Forms.ColorDialog colorDialog;

        public override string ToXml() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The element order written here is the order FromXml reads, which goes by sibling
            // position and not by name.
            sb.AppendFormat("<ShapePolygon Id=\"{0}\">", Id);
            sb.AppendFormat("<Title>{0}</Title>", System.Security.SecurityElement.Escape(TooltipText));
            // The colour is written as a single ARGB integer, and FromXml turns it back with
            // Color.FromArgb.
            sb.AppendFormat("<FillColor>{0}</FillColor>", FillColor.ToArgb());
            sb.AppendFormat("<Bounds x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\"></Bounds>", Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
            sb.AppendFormat("<Vertices>");
            for (int i = 0; i < NormalizedVertices.Count; i++) {
                sb.AppendFormat(CultureInfo.InvariantCulture, "<Vertex x=\"{0}\" y=\"{1}\" cursor=\"{2}\"></Vertex>", NormalizedVertices[i].X, NormalizedVertices[i].Y, ResizeBoxes[i].Cursor);
            }
            sb.AppendFormat("</Vertices>");
            sb.Append("</ShapePolygon>");

            return sb.ToString();
        }

        public override void FromXml(XmlNode ShapeNode) {
            if (ShapeNode == null) {
                return;
            }

            if (ShapeNode.FirstChild == null) {
                return;
            }

            // A missing Id attribute or a non-numeric Id throws at this point.
            Id = int.Parse(ShapeNode.Attributes["Id"].Value);

            XmlNode node = ShapeNode.FirstChild;
            TooltipText = node.InnerText;
            node = node.NextSibling;
            FillColor = Color.FromArgb(int.Parse(node.InnerText));
            node = node.NextSibling;
            int x = int.Parse(node.Attributes["x"].Value);
            int y = int.Parse(node.Attributes["y"].Value);
            int w = int.Parse(node.Attributes["width"].Value);
            int h = int.Parse(node.Attributes["height"].Value);

            Bounds = new Rectangle(x, y, w, h);
            node = node.NextSibling;

            // The fourth child is the Vertices element, and its children are the vertices.
            node = node.FirstChild;
            if (node == null) {
                return;
            }

            // Existing vertices and boxes are replaced only when the file holds at least one
            // vertex.
            NormalizedVertices.Clear();
            ResizeBoxes.Clear();
            for (; node != null; node = node.NextSibling) {
                float X = Marker.ParseFloat(node.Attributes["x"].Value);
                float Y = Marker.ParseFloat(node.Attributes["y"].Value);
                Cursor cursor = GetCursorFromNode(node.Attributes["cursor"].Value);

                PointF point = new PointF(X, Y);
                NormalizedVertices.Add(point);

                // Each box gets the cursor that was saved for its vertex.
                ResizeBox box = new ResizeBox(cursor);
                box.Delete += ResizeBox_Delete;
                box.MouseDown += ResizeBox_MouseDown;
                box.MouseMove += ResizeBox_MouseMove;
                box.MouseUp += ResizeBox_MouseUp;
                box.Center = point;
                ResizeBoxes.Add(box);
            }
        }

        #endregion
    }
}
