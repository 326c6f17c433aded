/*
 * Turns a WinForms report form into a PDF and saves it where the user chooses. `CreateDocument`
 * defines the styles, header and footer, and a text-measuring context. It then visits the form's
 * controls in the order given by their "Control N" tags, turning labels, text boxes and grids into
 * paragraphs and tables. Pixel widths are scaled to the printable page width. The fields
 * `document`, the page size and margins, and `textM` are set in `CreateDocument`, so every section
 * and table method depends on it having run first. `ExportPdfFile` asks for a path and renders the
 * finished document.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using MigraDocCore.Rendering;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Drawing;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace FenvoBex.TruNav.Client
{
    internal class PdfDocRenderer
    {
        /// <summary>
        /// Page size comes from the Letter format; both side margins are 20 points. Every width
        /// ratio in this class is computed from these values.
        /// </summary>
        private Unit pgWidth, pgHeight, pgLeftMargin, pgRightMargin;
        private Document document;                
        /// <summary>
        /// Border colour for data tables.
        /// </summary>
        readonly Color TableBorder = new Color(81, 125, 192);
        /// <summary>
        /// Header-row shading for data tables.
        /// </summary>
        readonly Color TableBlue = new Color(235, 240, 249);
        readonly Color TableGray = new Color(242, 242, 242);
        /// <summary>
        /// Measures cell text with the Normal font at size 6, which matches the font size of data
        /// table rows.
        /// </summary>
        private TextMeasurement textM;
        public PdfDocRenderer()
        {
        }
        /// <summary>
        /// Searches only the panel's direct children. The first child whose tag string equals the
        /// key is returned; a non-string tag would make the cast throw.
        /// </summary>
        private Control FindControlInPanel(String controlTag, Panel panelctrl)
        {
            foreach (Control ctr in panelctrl.Controls)
            {
                if (ctr.Tag != null)
                {
                    if ((String)ctr.Tag == controlTag)
                    {
                        return ctr;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same one-level tag search as the panel version, applied to a group box.
        /// </summary>
        private Control FindControlInGroupBox(String controlTag, GroupBox groupbox)
        {
            foreach (Control cntrl in groupbox.Controls)
            {
                if (cntrl.Tag != null)
                {
                    if ((String)cntrl.Tag == controlTag)
                    {
                        return cntrl;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Tagged top-level controls are matched by their own tag and are not searched inside.
        /// Untagged panels and group boxes are searched one level deep. When tags are duplicated,
        /// the first match in `Controls` order wins.
        /// </summary>
        private Control FindControlTagOrder(String controlTag, Form reportUI)
        {
            foreach (Control ctrl in reportUI.Controls)
            {
                if (ctrl.Tag == null)
                {
                    Panel panel = ctrl as Panel;                    
                    if (panel != null)
                    {
                        Control cntrl = FindControlInPanel(controlTag, panel);
                        if(cntrl == null)
                        {
                            continue;
                        }                        
                        return cntrl;                        
                    }
                    GroupBox groupbox = ctrl as GroupBox;
                    if(groupbox != null)
                    {
                        Control cntrl = FindControlInGroupBox(controlTag, groupbox);
                        if (cntrl == null)
                        {
                            continue;
                        }
                        return cntrl;
                    }
                    continue;                                       
                }
                if ((String)ctrl.Tag == controlTag)
                {
                    return ctrl;
                }
            }
            return null;
        }
        /// <summary>
        /// Builds the whole document from the form and then prompts to save it; nothing is written
        /// if the user cancels the dialog.
        /// </summary>
        public void CreateDocument(String title, Form reportUI)
        {
            document = new Document();
            document.Info.Title = title;
            PageSetup.GetPageSize(PageFormat.Letter, out pgWidth, out pgHeight);
            pgLeftMargin = 20;
            pgRightMargin = 20;
            // Points per form pixel. Example: Letter width 612 pt minus 40 pt of margins leaves
            // 572 pt; on an 800-pixel-wide form, the ratio is 0.715.
            Unit ratioX = (Unit)(((float)pgWidth - (float)pgLeftMargin - (float)pgRightMargin) / reportUI.Width);
            DefineStyles();
            HeaderFooterSection();
            // This is the MigraDoc font type, because the MigraDoc namespace is imported after the
            // WinForms one's members are unused here; size 6 matches the table text.
            Font font = new Font(this.document.Styles["Normal"].Font.Name, 6);            
            textM = new TextMeasurement(XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards), font);
            String skey = String.Empty;
            // The count includes the top-level controls plus the children of each panel or group
            // box.
            int iControls = reportUI.Controls.Count;
            foreach (Control cntrl in reportUI.Controls)
            {
                Panel panel = cntrl as Panel;
                if (panel != null)
                {
                    iControls = iControls + panel.Controls.Count;
                }
                else
                {
                    GroupBox groupbox = cntrl as GroupBox;
                    if(groupbox != null)
                    {
                        iControls = iControls + groupbox.Controls.Count;
                    }
                }
            }
            // Controls are matched by Tag strings "Control 1", "Control 2" and so on, so the Tag
            // numbers give the order of output in the PDF. The count of top-level controls plus
            // the children of each Panel or GroupBox is an upper bound on the highest tag tried.
            // The loop runs from 1 up to and including that count, so every tag number in that
            // range is tried.
            for (int i = 1; i <= iControls; i++)
            {
                skey = String.Format("Control {0}", i);
                Control ctrl = FindControlTagOrder(skey, reportUI);
                if (ctrl == null)
                {
                    continue;
                }
                Label label = ctrl as Label;
                // A label whose next-numbered control is a text box at the same Y becomes one
                // table row. Example: label "Control 3" and text box "Control 4", both at Y=40,
                // form one row; `i++` skips 4 and the loop goes on to 5. Otherwise the label
                // stands alone, and the text box is handled on the next pass.
                if (label != null)
                {
                    skey = String.Format("Control {0}", i + 1);
                    ctrl = FindControlTagOrder(skey, reportUI);
                    // Requires the exact `TextBox` type, so subclasses are not paired.
                    if (ctrl != null && ctrl.GetType() == typeof(TextBox))
                    {
                        if (label.Location.Y == ctrl.Location.Y)
                        {
                            LayoutLabelandTexbox(label, ctrl as TextBox);
                            i++;
                            continue;
                        }
                    }
                    LabelSection(label, ratioX);
                    continue;
                }
                TextBox textbox = ctrl as TextBox;
                if (textbox != null)
                {
                    TextBoxSection(textbox, ratioX);
                    continue;
                }
                DataGridView dgv = ctrl as DataGridView;
                if (dgv != null)
                {
                    CreateDataTableSection(dgv);
                    continue;
                }
            }
            // Saving happens only after every tagged control has been laid out.
            ExportPdfFile();
        }
        private void DefineStyles()
        {
            // Get the predefined style Normal.
            Style style = this.document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = "Times New Roman";
            // Heading1 to Heading9 are predefined styles with an outline level. An outline level
            // other than OutlineLevel.BodyText automatically creates the outline (or bookmarks)
            // in PDF.
            style = this.document.Styles["Heading1"];
            style.Font.Size = 18;
            style.Font.Bold = true;
            style.ParagraphFormat.PageBreakBefore = true;
            style.ParagraphFormat.SpaceAfter = 6;

            style = this.document.Styles["Heading2"];
            style.Font.Size = 16;
            style.Font.Bold = true;
            style.ParagraphFormat.PageBreakBefore = false;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;

            style = this.document.Styles["Heading3"];
            style.Font.Size = 12;
            style.Font.Bold = true;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 3;

            // The header's tab character pushes the title to a right-aligned stop at 18 cm, away
            // from the date on the left.
            this.document.Styles["Header"].ParagraphFormat.AddTabStop("18cm", MigraDocCore.DocumentObjectModel.TabAlignment.Right);
            this.document.Styles["Footer"].ParagraphFormat.AddTabStop("8cm", MigraDocCore.DocumentObjectModel.TabAlignment.Center);

            // Create a new style called TextBox based on style Normal
            style = this.document.Styles.AddStyle("TextBox", "Normal");
            // Paragraphs in this style are justified, thinly bordered and shaded; text box values
            // use it.
            style.ParagraphFormat.Alignment = ParagraphAlignment.Justify;
            style.ParagraphFormat.Borders.Width = 0.5;
            style.ParagraphFormat.Borders.Distance = "1pt";
            style.ParagraphFormat.Shading.Color = Colors.SkyBlue;
        }
        /// <summary>
        /// Creates the first section, which later content reuses. The header shows the creation
        /// date/time and the title, and the footer reads "Page X of Y" using page fields filled in
        /// during rendering.
        /// </summary>
        private void HeaderFooterSection()
        {
            Section section = this.document.AddSection();
            section.PageSetup.StartingNumber = 1;
            HeaderFooter header = section.Headers.Primary;
            string startime = GetCurrentDateTimeString();            
            header.AddParagraph(String.Format("{0} \t{1}", startime, document.Info.Title));
            Paragraph footer = new Paragraph();
            footer.Format.Alignment = ParagraphAlignment.Center;
            footer.AddText("Page ");
            footer.AddPageField();
            footer.AddText(" of ");
            footer.AddNumPagesField();
            section.Footers.Primary.Add(footer);
            return;
        }
        /// <summary>
        /// Uses the current culture's short date and long time patterns joined by a space.
        /// </summary>
        private String GetCurrentDateTimeString()
        {
            String sFormat = String.Format("{0} {1}", 
                System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern,
                System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern);
            return DateTime.Now.ToString(sFormat);
        }
        /// <summary>
        /// Reuses the last section, which is normally the one created by `HeaderFooterSection`, so
        /// content stays under that header and footer. Page size and margins are set again on every
        /// call.
        /// </summary>
        private Section CreateStandardSection()
        {
            Section section = document.LastSection;
            if (section == null)
            {
                section = document.AddSection();
            }
            section.PageSetup.PageHeight = pgHeight;
            section.PageSetup.PageWidth = pgWidth;
            section.PageSetup.LeftMargin = pgLeftMargin;
            section.PageSetup.RightMargin = pgRightMargin;
            return section;
        }

        /// <summary>
        /// Maps the label's font size to a heading style: above 20 gives Heading1, above 16 gives
        /// Heading2, above 12 gives Heading3. Example: 14 pt becomes Heading3. At 12 pt or less,
        /// the label's own font name, size, bold and italic are copied, and underline becomes a
        /// dashed underline.
        /// </summary>
        private void FormatLabelText(Paragraph paragraph, Label label)
        {
            FormattedText formattedText = paragraph.AddFormattedText(label.Text);

            if (label.Font.Size > 20)
            {
                formattedText.Style = "Heading1";
                return;
            }
            if(label.Font.Size > 16)
            {
                formattedText.Style = "Heading2";
                return;
            }
            if(label.Font.Size > 12)
            {
                formattedText.Style = "Heading3";
                return;
            }
            MigraDocCore.DocumentObjectModel.Font font = new MigraDocCore.DocumentObjectModel.Font(label.Font.Name, label.Font.Size);
            font.Bold = label.Font.Bold;
            font.Italic = label.Font.Italic;
            font.Underline = (label.Font.Underline == true) ? Underline.Dash : Underline.None;
            formattedText.Font = font;
            return;
        }
        /// <summary>
        /// The ratio is based on the two controls' combined width, so the row fills the printable
        /// width. Example: label 100 px and text box 300 px give 572/400 = 1.43, which makes
        /// columns of 143 pt and 429 pt.
        /// </summary>
        private void LayoutLabelandTexbox(Label label, TextBox textbox)
        {
            double ratioX = ((float)pgWidth - (float)pgLeftMargin - (float)pgRightMargin) / (label.Width + textbox.Width);
            
            Table table = CreateStandardSection().AddTable();
            table.AddColumn((Unit)(label.Width * ratioX));
            table.AddColumn((Unit)(textbox.Width * ratioX));
            Row row = table.AddRow();            
            Paragraph paragraph = row.Cells[0].AddParagraph();            
            FormatLabelText(paragraph, label);
            paragraph = row.Cells[1].AddParagraph();
            paragraph.AddFormattedText(textbox.Text, TextFormat.Bold);            
            paragraph.Style = "TextBox";
            // Hides the border between the two cells, and the table borders are set to zero width
            // below, so only the TextBox style's paragraph border remains visible.
            row.Cells[1].Borders.Left.Visible = false;
            row.Cells[1].VerticalAlignment = VerticalAlignment.Center;
            table.Borders.Width = 0.0;            
            return;
        }
        /// <summary>
        /// Adds the label as a plain paragraph at the section's left edge, with styling from
        /// `FormatLabelText`.
        /// </summary>
        private void LabelSection(Label label, Unit ratioX)
        {
            Paragraph paragraph = CreateStandardSection().AddParagraph();            
            FormatLabelText(paragraph, label);
            return;
        }
        /// <summary>
        /// Indents the text by the box's scaled X position. Example: X = 100 px with a ratio of
        /// 0.715 gives 20 + 71.5 = 91.5 pt. An X at or below the 20-point margin keeps the indent
        /// at 20 pt. This method writes to `document.LastSection` directly and needs a section to
        /// exist already.
        /// </summary>
        private void TextBoxSection(TextBox textbox, Unit ratioX)
        {
            Unit left = pgLeftMargin;
            Paragraph paragraph = document.LastSection.AddParagraph();
            if((float)(Unit)textbox.Location.X > (float)pgLeftMargin)
            {
                left = (Unit)((float)left + textbox.Location.X * (float)ratioX);
            }
            paragraph.Format.LeftIndent = left;
            paragraph.AddFormattedText(textbox.Text, TextFormat.Bold);            
            paragraph.Style = "TextBox";
            return;
        }
        
        /// <summary>
        /// Column widths are scaled by the grid's width. Example: on an 800-pixel grid, a 200-pixel
        /// column becomes 143 pt. The header row is marked as a heading so it repeats on each page,
        /// and three line breaks follow the table to separate it from later content.
        /// </summary>
        public void CreateDataTableSection(DataGridView dgv)
        {
            Section section = CreateStandardSection();
            section.AddParagraph().AddLineBreak();
            Table table = section.AddTable();
            table.Style = "Table";            
            table.Format.Font.Size = 6;
            table.Borders.Color = TableBorder;
            table.Borders.Width = 0.25;
            table.Borders.Left.Width = .5;
            table.Borders.Right.Width = .5;            
            table.Rows.LeftIndent = 0;                        
            double ratioX = ((float)pgWidth - (float)pgLeftMargin - (float)pgRightMargin) / dgv.Width;
            for(int i = 0; i< dgv.Columns.Count; i++)
            {
                Column column = table.AddColumn((Unit)(dgv.Columns[i].Width * ratioX));
                column.Format.Alignment = ParagraphAlignment.Center;                
            }
            Row headerrow = table.AddRow();
            headerrow.HeadingFormat = true;
            headerrow.Format.Alignment = ParagraphAlignment.Center;
            headerrow.Shading.Color = TableBlue;
            // Header cells are filled in column order, matching the index of the columns added
            // above.
            int i1 = 0;
            foreach (DataGridViewColumn dgvCol in dgv.Columns)
            {                    
                headerrow.Cells[i1].AddParagraph(dgvCol.HeaderText);
                headerrow.Cells[i1].Format.Font.Bold = true;
                headerrow.Cells[i1].Format.Font.Size = 8;
                headerrow.Cells[i1].Format.Alignment = ParagraphAlignment.Center;
                headerrow.Cells[i1].VerticalAlignment = VerticalAlignment.Top;
                i1++;
            }
            FillRowDataTable(table, dgv, ratioX);
            Paragraph paragraph = section.AddParagraph();
            paragraph.AddLineBreak();
            paragraph.AddLineBreak();
            paragraph.AddLineBreak();            
        }

        /// <summary>
        /// Adds one table row per grid row and walks only as many cells as the table has columns.
        /// Null values and `DateTime.MinValue` are left as empty cells; bitmaps become images, and
        /// other values become text wrapped to fit the cell.
        /// </summary>
        private void FillRowDataTable(Table table, DataGridView dgv, double unitpercol)
        {
            if (table.Columns.Count == 0)
            {                                                
                return;
            }
            foreach (DataGridViewRow Row in dgv.Rows)
            {
                MigraDocCore.DocumentObjectModel.Tables.Row tableRow = table.AddRow();
                tableRow.Format.Font.Size = 6;
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (Row.Cells[i].Value != null)
                    {                                                
                        if (Row.Cells[i].Value.GetType() == typeof(DateTime) && (DateTime)(Row.Cells[i].Value) == DateTime.MinValue)
                        {                            
                            continue;
                        }
                        Paragraph paragraph = tableRow.Cells[i].AddParagraph();                        
                        if (Row.Cells[i].Value.GetType() == typeof(System.Drawing.Bitmap))
                        {
                            paragraph.Format.Alignment = ParagraphAlignment.Center;
                            System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)Row.Cells[i].Value;
                            // The bitmap is written as BMP into a stream that stays open. The
                            // factory lambda rewinds it each time it is read, because the image is
                            // loaded later, during rendering.
                            MemoryStream ms = new MemoryStream();
                            bitmap.Save(ms, ImageFormat.Bmp);
                            // An ImageSharp-based image source is installed only when none is set,
                            // and it applies to every later image.
                            if (ImageSource.ImageSourceImpl == null)
                                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
                            Image image = paragraph.AddImage(ImageSource.FromStream("cell" + i, () => { ms.Position = 0; return ms; }));                                                        
                            image.Width = (Unit)(dgv.Columns[i].Width * unitpercol);
                            // The height uses the same ratio as the width, so the image keeps its
                            // on-screen aspect.
                            image.Height = (Unit)(Row.Height * unitpercol);                            
                            continue;
                        }
                        Cell cell = tableRow.Cells[i];                        
                        string text = Row.Cells[i].Value.ToString();
                        // Usable width is the column width minus the table border and cell border
                        // widths.
                        Unit cellWidth = (Unit)((float)cell.Column.Width - (float)cell.Column.Table.Borders.Width - (float)cell.Borders.Width);
                        if (IsfittedInCell(cellWidth, text))
                        {
                            paragraph.AddText(text);
                        }
                        else                            
                        {                            
                            paragraph.AddText(FitLongStrToCell(cellWidth, text));
                        }
                    }
                }
            }            
        }
        /// <summary>
        /// Text fits only if its measured width in the 6-point font is strictly less than the cell
        /// width.
        /// </summary>
        private bool IsfittedInCell(Unit cellWidth, string instring)
        {            
            Unit width = textM.MeasureString(instring).Width;
            return (width.Point < cellWidth.Point);
        }
        /// <summary>
        /// Wraps greedily one character at a time, inserting '\r' before the character that
        /// overflows. Example: if only three characters fit, "ABCDE" becomes "ABC\rDE". A first
        /// character that is wider than the cell still gets a line of its own, after an empty first
        /// line.
        /// </summary>
        private String FitLongStrToCell(Unit cellWidth, string instring)
        {
            StringBuilder newString = new StringBuilder();
            String chkstr = String.Empty;
            string str = instring;
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if (IsfittedInCell(cellWidth, chkstr + ch.ToString()))
                {
                    chkstr = chkstr + ch.ToString();
                }
                else
                {
                    newString.Append(chkstr);
                    newString.Append('\r');
                    chkstr = ch.ToString();
                }
            }
            newString.Append(chkstr);
            return newString.ToString();
        }
        /// <summary>
        /// Cancelling the dialog returns without rendering. The renderer is constructed with
        /// unicode output enabled, then renders the document and saves it to the chosen path.
        /// </summary>
        private void ExportPdfFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Save Device Report";
            saveFileDialog.Filter = "PDF Files|*.pdf";
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }
            string pathname = saveFileDialog.FileName;
            PdfDocumentRenderer renderer = new PdfDocumentRenderer(true);
            renderer.Document = document;
            renderer.RenderDocument();
            renderer.PdfDocument.Save(pathname);
        }
    }
}
