/*
 * Shows a free-text note on the map that keeps its size right as the zoom changes. A docked label
 * shows the text. Each text or font change runs ShrinkAroundText, which measures the text, adds a
 * margin, resizes the control about its centre and records the box size at magnification 1. The
 * font size is also kept at magnification 1, and the Magnification setter multiplies it back out
 * on each zoom change. Load, the font dialog and FromXml each set that normalized value. A context
 * menu edits the text, border, font, background colour and alignment. ToXml and FromXml save and
 * restore the same state in a fixed element order, which FromXml depends on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FenvoBex.TruNav.Client
{
    #region MarkerAnnotation graphics
    /// <summary>
    /// Free-text note marker. A label fills the control, the control is resized to fit the text,
    /// and font and box sizes are kept at magnification 1 so the note scales with zoom.
    /// </summary>
    public class MarkerAnnotation : Marker
    {
        /// <summary>
        /// Reads and writes the label's text rather than the control's own, so the string shown is
        /// the same one that ToXml saves.
        /// </summary>
        public override string Text
        {
            get { return label.Text; }

            set
            {
                label.Text = value;
                label.Refresh();
                // Refitting after each change keeps the control sized to the text.
                ShrinkAroundText();
            }
        }

        public override Font Font
        {
            get { return base.Font; }

            // Routed through SetFont so that every font change also refits the control to the
            // text.
            set { SetFont(value); }
        }

        /// <summary>
        /// The control's width and height divided by Magnification, as last recorded by
        /// ShrinkAroundText. For example, a 120 x 24 box at magnification 2 is stored as 60 x 12.
        /// </summary>
        public SizeF NormalizedAnnotationSize
        {
            get { return _normalizedAnnotationSize; }

            set { _normalizedAnnotationSize = value; }
        }
        SizeF _normalizedAnnotationSize;

        /// <summary>
        /// Font size at magnification 1. It stays 0 until Load, the font dialog or FromXml sets it.
        /// </summary>
        public float NormalizedFontSize
        {
            get { return _normalizedFontSize; }

            set { _normalizedFontSize = value; }
        }
        float _normalizedFontSize;

        /// <summary>
        /// Only the setter is overridden here, and the getter comes from Marker.
        /// </summary>
        public override bool IsReadOnly
        {
            set
            {
                // Read-only hides every editing item, including the separator.
                editTextToolStripMenuItem.Visible = !value;
                deleteToolStripMenuItem.Visible = !value;
                toolStripMenuItemSeparator1.Visible = !value;
                borderToolStripMenuItem.Visible = !value;
                fontToolStripMenuItem.Visible = !value;
                backColorToolStripMenuItem.Visible = !value;
                textAlignmentToolStripMenuItem.Visible = !value;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the label and the combo box that
        /// the lines below use.
        /// </summary>
        public MarkerAnnotation(): base( Category.Annotation )
        {
            InitializeComponent();

            label.TextAlign = ContentAlignment.MiddleCenter;
            // Only these three alignments are offered. The Opening handler selects the label's
            // current one.
            toolStripComboBoxTextAlignment.Items.Add(ContentAlignment.MiddleLeft);
            toolStripComboBoxTextAlignment.Items.Add(ContentAlignment.MiddleCenter);
            toolStripComboBoxTextAlignment.Items.Add(ContentAlignment.MiddleRight);
            // Index 1 is MiddleCenter, matching the label's initial alignment.
            toolStripComboBoxTextAlignment.SelectedIndex = 1;
        }

        /// <summary>
        /// Every font assignment ends here, including those from the Font setter and the
        /// Magnification setter, so the box is refitted to the new font metrics. The label has no
        /// font of its own, so it takes the control's font.
        /// </summary>
        void SetFont(Font font)
        {
            base.Font = font;
            ShrinkAroundText();
        }

        /// <summary>
        /// Handler for the control's Load event, wired in InitializeComponent.
        /// </summary>
        private void MarkerLabel_Load(object sender, EventArgs e)
        {
            ShrinkAroundText();
            // The font at load time is taken as being at the current magnification, and later zoom
            // changes scale from it.
            NormalizedFontSize = Font.Size / Magnification;
        }

        /// <summary>
        /// A zoom change rescales the font, and SetFont then refits the box and recentres it at the
        /// new magnification.
        /// </summary>
        public override float Magnification
        {
            get
            {
                return base.Magnification;
            }
            set
            {
                base.Magnification = value;

                // Zero means no normalized size has been recorded yet (before Load or FromXml), so
                // the current font is kept.
                if (NormalizedFontSize == 0f)
                    return;

                // Rebuilt from the size at magnification 1. For example, normalized 6 at
                // magnification 1.5 gives 9.
                Font font = new Font(Font.Name, NormalizedFontSize * Magnification, Font.Style);
                SetFont(font);
            }
        }

        private void MarkerLabel_BackColorChanged(object sender, EventArgs e)
        {
            // The label covers the control, so it must carry the same back colour for that colour
            // to show.
            label.BackColor = BackColor;
            // Keeps the Transparent check in step however the colour was changed.
            transparentToolStripMenuItem.Checked = BackColor == Color.Transparent;
        }
        /// <summary>
        /// The label draws the text, so it must take the control's fore colour. The font dialog
        /// sets ForeColor, and the change arrives here.
        /// </summary>
        private void MarkerLabel_ForeColorChanged(object sender, EventArgs e)
        {
            label.ForeColor = ForeColor;
        }

        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            // The label fills the whole control, so its mouse events are passed on to the marker's
            // own handlers.
            OnMouseDown(e);
        }
        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }
        private void label_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        #region Internal event handlers
        /// <summary>
        /// Size is set from the new text before Text is assigned. The Text setter then calls
        /// ShrinkAroundText, which measures again and adds the margin, so the final size matches
        /// any other text change.
        /// </summary>
        private void editTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Created once and reused for later edits.
            if(_formEditText == null)
            {
               _formEditText = new  FormEditText();
            }
            _formEditText.TextToEdit = Text;
            // Cancel leaves both text and size unchanged.
            if (_formEditText.ShowDialog() != DialogResult.OK)
                return;    // User hit cancel

            Size = SizeOfText(_formEditText.TextToEdit);
            Text = _formEditText.TextToEdit;
        }
        /// <summary>
        /// Edit dialog, created on first use and reused by later edits.
        /// </summary>
        FormEditText _formEditText;

        /// <summary>
        /// Raises the base class's delete request. The marker does not remove itself here.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireMarkerDeleteRequested();
        }
        #endregion Internal event handlers

        #region Size management

        /// <summary>
        /// Uses the current Font and Magnification, so callers must change those first. Called from
        /// the Text setter, SetFont and Load.
        /// </summary>
        void ShrinkAroundText()
        {
            // The centre is taken in pixels before resizing, so the marker grows or shrinks about
            // its centre rather than its corner.
            PointF originalCenter = new PointF(NormalizedCenter.X * Magnification, NormalizedCenter.Y * Magnification);
            Size = SizeOfText(Text);
            // Adds a 20% margin around the measured text. For example, 100 x 20 becomes 120 x 24.
            Width = (int)(Width * 1.2);
            Height = (int)(Height * 1.2);
            // Stored at magnification 1 so the box can be rescaled when the zoom changes.
            NormalizedAnnotationSize = new SizeF(Size.Width / Magnification, Size.Height / Magnification);
            // A size change keeps the top-left corner fixed, so without this step the centre would
            // drift by half the growth.
            SetCenter(originalCenter, Magnification);
        }
        /// <summary>
        /// Measures with a Graphics made from the label's window handle and the control's Font, so
        /// the size reflects how the text renders on screen.
        /// </summary>
        Size SizeOfText(string text)
        {
            SizeF fSize;
            using (Graphics graphics = Graphics.FromHwnd(label.Handle))
                fSize = graphics.MeasureString(text, Font);
            // Fractions are truncated before the margin is added.
            return new Size((int)fSize.Width, (int)fSize.Height);
        }
        #endregion Size management

        #region Style management
        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog shows the size at magnification 1, so the user picks a zoom-independent
            // size. It is multiplied by Magnification when applied below.
            fontDialog.Font = new Font(Font.Name, NormalizedFontSize, Font.Style);
            // ShowColor is on, so the colour in the dialog is the text colour and is applied to
            // ForeColor below.
            fontDialog.Color = ForeColor;
            try
            {
                if (fontDialog.ShowDialog() != DialogResult.OK)
                    return; // User hit cancel
            }
            catch (Exception ex)
            {
                // FontDialog throws when a non-TrueType font is chosen. That case is recognised by
                // its message text, and any other exception is rethrown.
                if (ex.Message.Contains("TrueType") )
                {
                    MessageBox.Show("The selected font isn't a TrueType font. It may be a vector font or other non-TrueType font. Only TrueType fonts are supported.", "Invalide Font Type");
                }
                else
                {
                    throw ex;
                }
            }

            // The chosen size is treated as normalized. For example, a pick of 10 at magnification
            // 2 becomes a 20-point font.
            Font = new Font(fontDialog.Font.Name, fontDialog.Font.Size * Magnification, fontDialog.Font.Style);
            ForeColor = fontDialog.Color;

            // Recording the normalized size makes later zoom changes rescale from the user's
            // choice.
            NormalizedFontSize = Font.Size / Magnification;
        }

        private void noneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // These three handlers keep exactly one border item checked.
            BorderStyle = BorderStyle.None;

            noneToolStripMenuItem.Checked = true;
            solidLineToolStripMenuItem.Checked = false;
            embossedToolStripMenuItem.Checked = false;
        }

        private void solidLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BorderStyle = BorderStyle.FixedSingle;
            noneToolStripMenuItem.Checked = false;
            solidLineToolStripMenuItem.Checked = true;
            embossedToolStripMenuItem.Checked = false;
        }

        private void embossedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BorderStyle = BorderStyle.Fixed3D;
            noneToolStripMenuItem.Checked = false;
            solidLineToolStripMenuItem.Checked = false;
            embossedToolStripMenuItem.Checked = true;
        }

       /// <summary>
       /// Cancel leaves the colour unchanged. OK goes through the BackColorChanged handler, which
       /// copies the colour to the label and updates the Transparent check.
       /// </summary>
       private void chooseColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            colorDialogBackground.Color = BackColor;
            if (colorDialogBackground.ShowDialog() != DialogResult.OK)
                return;   // User hit cancel

            BackColor = colorDialogBackground.Color;
        }

        /// <summary>
        /// Goes through the same BackColorChanged handler, which checks the Transparent item.
        /// </summary>
        private void transparentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BackColor = Color.Transparent;
        }

        private void contextMenuStripLabel_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refreshed on every opening, so the menu reflects changes made through XML or code.
            transparentToolStripMenuItem.Checked = BackColor == Color.Transparent;
            // Setting SelectedItem can raise SelectedIndexChanged, which writes the same alignment
            // back to the label.
            toolStripComboBoxTextAlignment.SelectedItem = label.TextAlign;
        }

        /// <summary>
        /// The combo box holds ContentAlignment values, so the cast restores the alignment
        /// directly.
        /// </summary>
        private void toolStripComboBoxTextAlignment_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            label.TextAlign = (ContentAlignment)toolStripComboBoxTextAlignment.SelectedItem;
        }
        #endregion Style management

        #region Serialization
        /// <summary>
        /// Writes eight child elements in the order FromXml reads them. Both text elements are
        /// escaped so that markup characters in the note survive. Magnification is saved so that
        /// FromXml can turn the on-screen font size back into a normalized one.
        /// </summary>
        public override string ToXml()
        {
            StringBuilder xmlString = new StringBuilder();
            xmlString.Append("<MarkerAnnotation>");
            xmlString.AppendFormat("<Title>{0}</Title>", SecurityElement.Escape(Text));
            xmlString.AppendFormat(CultureInfo.InvariantCulture, "<Center x=\"{0}\" y=\"{1}\"></Center>", NormalizedCenter.X, NormalizedCenter.Y);
            xmlString.AppendFormat(CultureInfo.InvariantCulture, "<Magnification>{0}</Magnification>", Magnification);
            // Written as the enum name, such as FixedSingle, which FromXml turns back with
            // Enum.Parse.
            xmlString.AppendFormat("<BorderStyle>{0}</BorderStyle>", BorderStyle.ToString());
            // Colours are stored as signed ARGB integers and restored with Color.FromArgb.
            xmlString.AppendFormat("<BackColor>{0}</BackColor>", BackColor.ToArgb());
            xmlString.AppendFormat("<ForeColor>{0}</ForeColor>", ForeColor.ToArgb());
            xmlString.AppendFormat("<Text>{0}</Text>", SecurityElement.Escape(Text));
            // Size is the scaled, on-screen size. FromXml divides it by Magnification to get back
            // the normalized size.
            xmlString.AppendFormat(CultureInfo.InvariantCulture, "<Font name=\"{0}\" style=\"{1}\" size=\"{2}\"/>", SecurityElement.Escape(Font.Name), Font.Style, Font.Size);
            xmlString.Append("</MarkerAnnotation>");

            return xmlString.ToString();
        }

        /// <summary>
        /// Children are read by position, so this must follow ToXml's order: Title, Center,
        /// Magnification, BorderStyle, BackColor, ForeColor, Text, Font. Title and Text both carry
        /// Text, so Text is set twice.
        /// </summary>
        public override void FromXml(XmlNode markerNode)
        {
            // A null or childless node leaves the marker unchanged.
            if(markerNode == null)
                return;
            if (markerNode.FirstChild == null)
                return;

            XmlNode node = markerNode.FirstChild;

            // Title element. Its value is overwritten when the Text element is read later.
            Text = node.InnerText;

            node = node.NextSibling;
            float x = ParseFloat(node.Attributes["x"].Value);
            float y = ParseFloat(node.Attributes["y"].Value);
            NormalizedCenter = new PointF(x, y);

            node = node.NextSibling;
            // On a fresh marker NormalizedFontSize is still 0 here, so the Magnification setter
            // leaves the font alone and the saved font is applied below.
            Magnification = ParseFloat(node.InnerText);

            node = node.NextSibling;
            // Enum.Parse throws if the name is not a BorderStyle member.
            BorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), node.InnerText);

            node = node.NextSibling;
            // Goes through BackColorChanged, so the label and the Transparent check follow the
            // loaded colour.
            BackColor = Color.FromArgb(int.Parse(node.InnerText));

            node = node.NextSibling;
            ForeColor = Color.FromArgb(int.Parse(node.InnerText));

            node = node.NextSibling;
            // Each Text assignment refits the box with the font current at that moment. The
            // SetFont call below refits it again with the loaded font.
            Text = node.InnerText;

            node = node.NextSibling;
            string fontName = node.Attributes["name"].Value;
            FontStyle fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), node.Attributes["style"].Value);
            float fontSize = ParseFloat(node.Attributes["size"].Value);
            // The saved size is the on-screen size at the saved magnification. For example, 12 at
            // magnification 2 gives a normalized size of 6.
            NormalizedFontSize = fontSize / Magnification;
            Font font = new Font(fontName, fontSize, fontStyle);
            // SetFont refits the box for the saved font and recentres it on the NormalizedCenter
            // and Magnification read above.
            SetFont(font);
        }
        #endregion Serialization

        /// <summary>
        /// Disposes the designer container, which owns the context menu, before the base class
        /// disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label fills the control and owns the context menu, and its mouse events are
        /// forwarded. Load, BackColorChanged and ForeColorChanged are wired to the handlers above.
        /// pictureBox is not declared in this class and comes from Marker.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label = new System.Windows.Forms.Label();
            this.contextMenuStripLabel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.borderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solidLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.embossedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transparentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textAlignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBoxTextAlignment = new System.Windows.Forms.ToolStripComboBox();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.colorDialogBackground = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStripLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Size = new System.Drawing.Size(121, 27);
            // 
            // label
            // 
            this.label.BackColor = System.Drawing.Color.Transparent;
            this.label.ContextMenuStrip = this.contextMenuStripLabel;
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(121, 27);
            this.label.TabIndex = 0;
            this.label.Text = "annotation";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_MouseDown);
            this.label.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label_MouseMove);
            this.label.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_MouseUp);
            // 
            // contextMenuStripLabel
            // 
            this.contextMenuStripLabel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTextToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItemSeparator1,
            this.borderToolStripMenuItem,
            this.fontToolStripMenuItem,
            this.backColorToolStripMenuItem,
            this.textAlignmentToolStripMenuItem});
            this.contextMenuStripLabel.Name = "contextMenuStripRename";
            this.contextMenuStripLabel.Size = new System.Drawing.Size(180, 164);
            this.contextMenuStripLabel.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripLabel_Opening);
            // 
            // editTextToolStripMenuItem
            // 
            this.editTextToolStripMenuItem.Name = "editTextToolStripMenuItem";
            this.editTextToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.editTextToolStripMenuItem.Text = "Edit Text...";
            this.editTextToolStripMenuItem.Click += new System.EventHandler(this.editTextToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItemSeparator1
            // 
            this.toolStripMenuItemSeparator1.Name = "toolStripMenuItemSeparator1";
            this.toolStripMenuItemSeparator1.Size = new System.Drawing.Size(176, 6);
            // 
            // borderToolStripMenuItem
            // 
            this.borderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.solidLineToolStripMenuItem,
            this.embossedToolStripMenuItem});
            this.borderToolStripMenuItem.Name = "borderToolStripMenuItem";
            this.borderToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.borderToolStripMenuItem.Text = "Border";
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            this.noneToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.noneToolStripMenuItem.Text = "None";
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.noneToolStripMenuItem_Click);
            // 
            // solidLineToolStripMenuItem
            // 
            this.solidLineToolStripMenuItem.Name = "solidLineToolStripMenuItem";
            this.solidLineToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.solidLineToolStripMenuItem.Text = "Solid Line";
            this.solidLineToolStripMenuItem.Click += new System.EventHandler(this.solidLineToolStripMenuItem_Click);
            // 
            // embossedToolStripMenuItem
            // 
            this.embossedToolStripMenuItem.Name = "embossedToolStripMenuItem";
            this.embossedToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.embossedToolStripMenuItem.Text = "Embossed";
            this.embossedToolStripMenuItem.Click += new System.EventHandler(this.embossedToolStripMenuItem_Click);
            // 
            // fontToolStripMenuItem
            // 
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.fontToolStripMenuItem.Text = "Font...";
            this.fontToolStripMenuItem.Click += new System.EventHandler(this.fontToolStripMenuItem_Click);
            // 
            // backColorToolStripMenuItem
            // 
            this.backColorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.transparentToolStripMenuItem,
            this.chooseColorToolStripMenuItem});
            this.backColorToolStripMenuItem.Name = "backColorToolStripMenuItem";
            this.backColorToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.backColorToolStripMenuItem.Text = "Background Color...";
            // 
            // transparentToolStripMenuItem
            // 
            this.transparentToolStripMenuItem.Name = "transparentToolStripMenuItem";
            this.transparentToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.transparentToolStripMenuItem.Text = "Transparent";
            this.transparentToolStripMenuItem.Click += new System.EventHandler(this.transparentToolStripMenuItem_Click);
            // 
            // chooseColorToolStripMenuItem
            // 
            this.chooseColorToolStripMenuItem.Name = "chooseColorToolStripMenuItem";
            this.chooseColorToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.chooseColorToolStripMenuItem.Text = "Choose Color...";
            this.chooseColorToolStripMenuItem.Click += new System.EventHandler(this.chooseColorToolStripMenuItem_Click);
            // 
            // textAlignmentToolStripMenuItem
            // 
            this.textAlignmentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBoxTextAlignment});
            this.textAlignmentToolStripMenuItem.Name = "textAlignmentToolStripMenuItem";
            this.textAlignmentToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.textAlignmentToolStripMenuItem.Text = "Text Alignment";
            // 
            // toolStripComboBoxTextAlignment
            // 
            this.toolStripComboBoxTextAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxTextAlignment.Name = "toolStripComboBoxTextAlignment";
            this.toolStripComboBoxTextAlignment.Size = new System.Drawing.Size(121, 23);
            this.toolStripComboBoxTextAlignment.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxTextAlignment_SelectedIndexChanged_1);
            // 
            // fontDialog
            // 
            this.fontDialog.AllowVectorFonts = false;
            this.fontDialog.FontMustExist = true;
            this.fontDialog.ShowColor = true;
            // 
            // colorDialogBackground
            // 
            this.colorDialogBackground.AnyColor = true;
            this.colorDialogBackground.FullOpen = true;
            // 
            // MarkerAnnotation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label);
            this.Name = "MarkerAnnotation";
            this.Size = new System.Drawing.Size(121, 27);
            this.Load += new System.EventHandler(this.MarkerLabel_Load);
            this.BackColorChanged += new System.EventHandler(this.MarkerLabel_BackColorChanged);
            this.ForeColorChanged += new System.EventHandler(this.MarkerLabel_ForeColorChanged);
            this.Controls.SetChildIndex(this.label, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStripLabel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label;
        private ContextMenuStrip contextMenuStripLabel;
        private ToolStripMenuItem editTextToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem fontToolStripMenuItem;
        private ToolStripMenuItem borderToolStripMenuItem;
        private ToolStripMenuItem backColorToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItemSeparator1;
        private ToolStripMenuItem noneToolStripMenuItem;
        private ToolStripMenuItem solidLineToolStripMenuItem;
        private ToolStripMenuItem embossedToolStripMenuItem;
        private FontDialog fontDialog;
        private ColorDialog colorDialogBackground;
        private ToolStripMenuItem transparentToolStripMenuItem;
        private ToolStripMenuItem chooseColorToolStripMenuItem;
        private ToolStripMenuItem textAlignmentToolStripMenuItem;
        private ToolStripComboBox toolStripComboBoxTextAlignment;
    }
    #endregion MarkerAnnotation graphics

}
