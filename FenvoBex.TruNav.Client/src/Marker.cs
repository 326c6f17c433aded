/*
 * Implements a draggable map marker control that keeps its position as a normalized center scaled
 * by a magnification factor, and owns a list of affected-area shapes that it registers with its
 * map. Dragging draws an inverted dashed frame in screen coordinates on mouse down, moves and
 * redraws it on each move while clamping it to the parent's bounds, and on release converts the
 * frame's center back into a new normalized center. Subclasses provide XML reading and writing by
 * overriding the empty virtual methods, and listeners follow activity through the marker events.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Client.Properties;

namespace FenvoBex.TruNav.Client
{
   public class Marker : UserControl
   {
      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Docked to fill the control, so it receives most mouse input; its handlers are the same
      /// ones wired to the marker itself.
      /// </summary>
      protected PictureBox pictureBox;
      /// <summary>
      /// Created with the components container, so disposing the container also disposes the
      /// tooltip.
      /// </summary>
      public ToolTip toolTip;

      #region Mutators
      

      private List<Shape> _affectedAreas = new List<Shape>();
      public List<Shape> AffectedAreas { get { return _affectedAreas; } }

      /// <summary>
      /// Keeps the local list and the map in step; Map must be set before this is called or the
      /// second call throws a NullReferenceException.
      /// </summary>
      protected void AffectedAreaAdd(Shape shape)
      {
         AffectedAreas.Add(shape);
         Map.AddShape(shape);
      }

      protected void AffectedAreaRemove(Shape shape)
      {
         AffectedAreas.Remove(shape);
         if (!(Parent == null))
            Parent.Controls.Remove(shape);
      }

      /// <summary>
      /// Reads each child element of the container node as one shape; elements whose names GetShape
      /// does not recognize are skipped without error. Returns the container's next sibling so the
      /// caller can carry on reading the markers' XML from there.
      /// </summary>
      protected XmlNode FromXmlAffectedAreas(XmlNode affectedAreasNode)
      {
         XmlNode affectedAreaNode = affectedAreasNode.FirstChild;
         while (affectedAreaNode != null)
         {
            string type = affectedAreaNode.Name;

            Shape shape = GetShape(type);
            if (shape == null) { affectedAreaNode = affectedAreaNode.NextSibling; continue; }
            shape.FromXml(affectedAreaNode);
            // The shape gets the marker's current magnification so it is scaled like the marker.
            shape.Magnification = Magnification;
            AffectedAreaAdd(shape);

            affectedAreaNode = affectedAreaNode.NextSibling;
         }

         return affectedAreasNode.NextSibling;
      }

      /// <summary>
      /// Map numbers are written with the invariant culture. A value that does not parse that way
      /// was saved by an older client in its own culture, and is read with the current culture.
      /// </summary>
      internal static float ParseFloat(string value)
      {
         float result;
         // Example: "1.5" parses here; "1,5" fails because NumberStyles.Float does not allow a
         // comma, so it falls through to the current-culture parse, which throws a FormatException
         // if that also fails.
         if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            return result;
         return float.Parse(value);
      }

      /// <summary>
      /// Maps an XML element name to a new, empty shape of that type; any other name gives null.
      /// </summary>
      private Shape GetShape(string type)
      {
         Shape shape = null;

         switch (type)
         {
            case "ShapePolygon":
               shape = new ShapePolygon();
               break;
            case "ShapeRectangle":
               shape = new ShapeRectangle();
               break;
            default:
               shape = null;
               break;
         }

         return shape;
      }

      /// <summary>
      /// The rectangle's top-left corner is placed at the marker's scaled center and its size is
      /// four times the control's current size, times magnification. Example: Width 35 at
      /// magnification 2 gives a width of 280.
      /// </summary>
      protected Shape AffectedAreaRectangularAdd(Color color)
      {
         float x = NormalizedCenter.X * Magnification;
         float y = NormalizedCenter.Y * Magnification;
         float width = Width * 4 * Magnification;
         float height = Height * 4 * Magnification;
         ShapeRectangle shape = new ShapeRectangle(new RectangleF(new PointF(x, y), new SizeF(width, height)), Magnification);
         shape.TooltipText = "Rectangle";
         shape.FillColor = color;
         AffectedAreaAdd(shape);
         return shape;
      }

      /// <summary>
      /// Builds a triangle with its apex at the scaled center and its base one control height
      /// below, reaching one control width to either side.
      /// </summary>
      protected Shape AffectedAreaTriangularAdd(Color color)
      {
         List<PointF> points = new List<PointF>();
         float x = NormalizedCenter.X * Magnification;
         float y = NormalizedCenter.Y * Magnification;
         float width = Width * Magnification;
         float height = Height * Magnification;
         points.Add(new PointF(x, y));
         points.Add(new PointF(x + width, y + height));
         points.Add(new PointF(x - width, y + height));
         ShapePolygon shape = new ShapePolygon(points, Magnification);
         shape.TooltipText = "Triangle";
         shape.FillColor = color;
         AffectedAreaAdd(shape);
         return shape;
      }

      /// <summary>
      /// Every shape is deselected as well as shown or hidden, so a hidden area never stays
      /// selected.
      /// </summary>
      protected void AffectedAreasShowHide(bool doShow)
      {
         foreach (Shape areaShape in AffectedAreas)
         {
            areaShape.Selected = false;
            areaShape.Visible = doShow;
         }
      }

      #endregion Mutators
      
      public enum Category
      {
         Video,
         AccessControl,
         IntrusionDetection,
         Climate,
         Fire,
         Lighting,
         Annotation,
         Website,
         SubMap,
         AlarmOutput,
      }

      #region Accessors

      private Category _type;
      public Category Type
      {
         get { return _type; }
         set { _type = value; }
      }

      /// <summary>
      /// Setting the text also refreshes the tooltip, so the hover text always matches Text.
      /// </summary>
      public override string Text
      {
         get
         {
            return base.Text;
         }
         set
         {
            base.Text = value;
            SetTooltip();
         }
      }

      public virtual void SetTooltip()
      {
         toolTip.SetToolTip(pictureBox, Text);
      }

      /// <summary>
      /// Factor that converts the normalized center into pixel positions; 1 means no scaling.
      /// </summary>
      protected float _magnification = 1f;

      /// <summary>
      /// Screen-coordinate rectangle of the dashed drag frame, moved during a drag and read back on
      /// mouse up.
      /// </summary>
      private Rectangle _silhouette;
      public Rectangle Silhouette { get { return _silhouette; } }

      /// <summary>
      /// Mouse location at the previous drag step, used to compute each move's offset.
      /// </summary>
      private Point _lastMousePosition;
      public Point LastMousePosition { get { return _lastMousePosition; } set { _lastMousePosition = value; } }

      /// <summary>
      /// Setting this moves and resizes the control at once through UpdateLocation.
      /// </summary>
      public virtual float Magnification
      {
         get { return _magnification; }
         set
         {
            _magnification = value;
            UpdateLocation();
         }
      }

      private SizeF _normalizedSize;
      public SizeF NormalizedSize
      {
         get { return _normalizedSize; }
         set { _normalizedSize = value; }
      }

      private PointF _normalizedCenter;
      public PointF NormalizedCenter
      {
         get { return _normalizedCenter; }
         set { _normalizedCenter = value; }
      }

      private MapControl _map;
      public MapControl Map
      {
         get { return _map; }
         set { _map = value; }
      }

      private bool _highlighted;
      public bool Highlighted
      {
         get { return _highlighted; }
         set { _highlighted = value; Refresh(); }
      }

      private Color _hightlightColor = Color.Red;
      public Color HighlightColor
      {
         get { return _hightlightColor; }
         set { _hightlightColor = value; Refresh(); }
      }

      public virtual bool IsReadOnly
      {
         set { }
      }
      #endregion Accessors

      #region Public Methods
      /// <summary>
      /// The designer size, 35 by 35, becomes the normalized size that UpdateLocation scales from.
      /// </summary>
      public Marker()
      {
         InitializeComponent();
         _normalizedSize = Size;
      }

      public Marker(Category type)
         :this()
      {
         Type = type;
      }

      /// <summary>
      /// Stores the center divided by the magnification, so later magnification changes can scale
      /// it again. A magnification of zero produces infinite or NaN coordinates, not an exception.
      /// </summary>
      public virtual void SetCenter(PointF center, float magnification)
      {
         _normalizedCenter = new PointF(center.X / magnification, center.Y / magnification);
         _magnification = magnification;
         UpdateLocation();
      }

      /// <summary>
      /// The marker shrinks when zoomed out but never grows past its normalized size, while its
      /// position always scales. Example: size 35 and center (100, 50) at magnification 2 give
      /// Width 35, Left 200 - 17 = 183 and Top 100 - 17 = 83; at 0.5 they give Width 17, Left 50 -
      /// 8 = 42 and Top 25 - 8 = 17.
      /// </summary>
      protected virtual void UpdateLocation()
      {
         // Set our size:
         float sizeMultiplier = Magnification;
         if (Magnification >= 1f)
         {
            sizeMultiplier = 1f;
         }
         Width = (int)(_normalizedSize.Width * sizeMultiplier);
         Height = (int)(_normalizedSize.Height * sizeMultiplier);

         Left = (int)((_normalizedCenter.X * Magnification) - (this.Width / 2));
         Top = (int)((_normalizedCenter.Y * Magnification) - (this.Height / 2));
      }
      #endregion Public Methods

      #region Private Methods
      /// <summary>
      /// Draws a 2-pixel outline and fills it with the highlight color at alpha 75 out of 255, so
      /// the image stays visible underneath.
      /// </summary>
      private void pictureBox_Paint(object sender, PaintEventArgs e)
      {
         if (Highlighted)
         {
            using (Pen pen = new Pen(_hightlightColor, 2.0f))
            {
               Rectangle outerRectangle = new Rectangle(0, 0, Width, Height);
               e.Graphics.DrawRectangle(pen, outerRectangle);

               Brush outlineBrush = new SolidBrush(Color.FromArgb(75, _hightlightColor.R, _hightlightColor.G, _hightlightColor.B));
               e.Graphics.FillRectangle(outlineBrush, outerRectangle);
            }
         }
      }

      protected void Marker_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         FireMarkerDoubleClicked(this, e);
         // The silhouette is recorded after listeners have run, using the bounds as they are then.
         _silhouette = Parent.RectangleToScreen(Bounds);
      }

      /// <summary>
      /// Starts a drag. The frame is drawn by inverting screen pixels, so every draw here, in
      /// MouseMove and in MouseUp must be paired with another draw at the same rectangle to erase
      /// it.
      /// </summary>
      protected void Marker_MouseDown(object sender, MouseEventArgs e)
      {
         if (!e.Button.HasFlag(MouseButtons.Left))
         {
            return;
         }

         Cursor.Current = Cursors.SizeAll;
         _lastMousePosition = e.Location;

         _silhouette = Parent.RectangleToScreen(Bounds);
         //NOTE: We take client coordinates from our parent, and pass the resulting rectangle to DrawRetersibleFrame!!!
         ControlPaint.DrawReversibleFrame(_silhouette, Color.Black, FrameStyle.Dashed);

         FireMarkerMouseDown(this, e);
      }

      protected void Marker_MouseMove(object sender, MouseEventArgs e)
      {
         if (!e.Button.HasFlag(MouseButtons.Left))
         {
            return;
         }

         if (Map.IsReadOnly)
         {
            return;
         }

         // The offset is measured from the previous move, not from the drag start, so the frame
         // follows the cursor step by step.
         Point delta = new Point(e.X - _lastMousePosition.X, e.Y - _lastMousePosition.Y);
         if(delta.IsEmpty)
         {
            return;
         }

         // Erases the old frame, moves it, then draws it again at the new position.
         ControlPaint.DrawReversibleFrame(_silhouette, Color.Black, FrameStyle.Dashed);
         ConstrainSilhouetteToDesignSurface(delta);
         ControlPaint.DrawReversibleFrame(_silhouette, Color.Black, FrameStyle.Dashed);

         _lastMousePosition = e.Location;
      }

      protected void Marker_MouseUp(object sender, MouseEventArgs e)
      {
         // The cursor and last position are reset before the button check, so releasing any button
         // ends the drag state.
         Cursor.Current = Cursors.Default;
         _lastMousePosition = Point.Empty;

         if (!e.Button.HasFlag(MouseButtons.Left))
         {
            return;
         }

         // Erases the last frame before any listener runs or the marker moves.
         ControlPaint.DrawReversibleFrame(_silhouette, Color.Black, FrameStyle.Dashed);
         FireMarkerMouseUp(this, e);
         FireMarkerClicked();
         if (MarkerLocationChanged())
         {
            // The frame's center is turned back into the parent's client coordinates and passed
            // through SetCenter, so the move is stored as a normalized center at the current
            // magnification.
            Point silhouetteCenter = new Point(_silhouette.X + (_silhouette.Width / 2), _silhouette.Y + (_silhouette.Height / 2));
            SetCenter(Parent.PointToClient(silhouetteCenter), Magnification);
            FireMarkerMoved(this);
         }
      }

      /// <summary>
      /// Compares the frame's top-left corner, in the parent's client coordinates, with the
      /// control's current location.
      /// </summary>
      private bool MarkerLocationChanged()
      {
         return (Parent.PointToClient(_silhouette.Location) != Location);
      }

      /// <summary>
      /// The parent's bounds, converted to screen coordinates through the grandparent, form the
      /// allowed area, and the frame is pushed back inside it. Example: if the area starts at 100
      /// and the frame's left edge reaches 95, X becomes 100. With no parent or grandparent the
      /// frame does not move at all.
      /// </summary>
      private void ConstrainSilhouetteToDesignSurface(Point delta)
      {
         if (Parent == null) { return; }
         if (Parent.Parent == null) { return; }

         Rectangle designSurface = Parent.Parent.RectangleToScreen(Parent.Bounds);
         _silhouette.Offset(delta);
         if (_silhouette.Left < designSurface.Left) { _silhouette.X = designSurface.Left; }
         if (_silhouette.Right > designSurface.Right) { _silhouette.X = designSurface.Right - _silhouette.Width; }
         if (_silhouette.Top < designSurface.Top) { _silhouette.Y = designSurface.Top; }
         if (_silhouette.Bottom > designSurface.Bottom) { _silhouette.Y = designSurface.Bottom - _silhouette.Height; }
      }

      /// <summary>
      /// Base markers write nothing; subclasses override this to save their data.
      /// </summary>
      public virtual string ToXml()
      {
         return "";
      }

      public virtual void FromXml(XmlNode markerNode)
      {
         return;
      }

      /// <summary>
      /// Keeps the affected areas' visibility in step with the marker.
      /// </summary>
      private void Marker_VisibleChanged(object sender, EventArgs e)
      {
         AffectedAreasShowHide(Visible);
      }

      private void Marker_MouseHover(object sender, EventArgs e)
      {
         BackColor = Builder.LorreriaDarkGreen;
         BorderStyle = BorderStyle.FixedSingle;
      }

      private void Marker_MouseLeave(object sender, EventArgs e)
      {
         BorderStyle = BorderStyle.None;
         this.BackColor = Color.Transparent;
         // Leaving also clears the highlight set on mouse enter.
         Highlighted = false;
      }

      #endregion Private Methods

      #region Handler Delegates

      public delegate void MarkerHandler(Marker marker);
      public delegate void MarkerMouseHandler(Marker marker, MouseEventArgs e);

      #endregion Handler Definitions

      #region Firing Events

      public event MarkerHandler MarkerMoved;
      /// <summary>
      /// Each Fire method returns at once when nothing is subscribed, so raising an event with no
      /// listeners is harmless.
      /// </summary>
      protected void FireMarkerMoved(Marker marker)
      {
         if (MarkerMoved == null) { return; }
         MarkerMoved(marker);
      }

      public event MarkerMouseHandler MarkerDoubleClicked;
      protected void FireMarkerDoubleClicked(Marker marker, MouseEventArgs e)
      {
         if (MarkerDoubleClicked == null) { return; }
         MarkerDoubleClicked(marker, e);
      }

      public event MarkerHandler MarkerDeleteRequested;
      protected void FireMarkerDeleteRequested()
      {
         if (MarkerDeleteRequested == null) { return; }
         MarkerDeleteRequested(this);
      }

      public event MarkerMouseHandler MarkerMouseDown;
      private void FireMarkerMouseDown(Marker marker, MouseEventArgs e)
      {
         if (MarkerMouseDown == null) { return; }
         MarkerMouseDown(this, e);
      }

      public event MarkerMouseHandler MarkerMouseUp;
      private void FireMarkerMouseUp(Marker marker, MouseEventArgs e)
      {
         if (MarkerMouseUp == null) { return; }
         MarkerMouseUp(this, e);
      }

      public event MarkerHandler MarkerClicked;
      private void FireMarkerClicked()
      {
         if (MarkerClicked == null) { return; }
         MarkerClicked(this);
      }
      #endregion Firing Events

      /// <summary>
      /// Setting the color and then the flag each call Refresh, so the highlight appears at once.
      /// </summary>
      private void Marker_MouseEnter(object sender, EventArgs e)
      {
         HighlightColor = Builder.LorreriaDarkGreen;
         Highlighted = true;
      }

      #region IDisposable

      /// <summary>
      /// Disposing the components container also disposes the tooltip that was created in it.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion IDisposable
      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.pictureBox = new System.Windows.Forms.PictureBox();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
         this.SuspendLayout();
         // 
         // pictureBox
         // 
         this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pictureBox.Location = new System.Drawing.Point(0, 0);
         this.pictureBox.Name = "pictureBox";
         this.pictureBox.Size = new System.Drawing.Size(35, 35);
         this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
         this.pictureBox.TabIndex = 0;
         this.pictureBox.TabStop = false;
         this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
         this.pictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseDoubleClick);
         this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseDown);
         this.pictureBox.MouseEnter += new System.EventHandler(this.Marker_MouseEnter);
         this.pictureBox.MouseLeave += new System.EventHandler(this.Marker_MouseLeave);
         this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseMove);
         this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseUp);
         // 
         // Marker
         // 
         this.BackColor = System.Drawing.Color.Transparent;
         this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.Controls.Add(this.pictureBox);
         this.Name = "Marker";
         this.Size = new System.Drawing.Size(35, 35);
         this.VisibleChanged += new System.EventHandler(this.Marker_VisibleChanged);
         this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseDoubleClick);
         this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseDown);
         this.MouseLeave += new System.EventHandler(this.Marker_MouseLeave);
         this.MouseHover += new System.EventHandler(this.Marker_MouseHover);
         this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseMove);
         this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Marker_MouseUp);
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion Component Designer generated code
   }
}
