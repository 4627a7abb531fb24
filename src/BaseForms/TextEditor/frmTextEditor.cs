/*
 * Lets the user edit a template's text around the embedded grid picture, then save or print it.
 * The constructor splits the XHTML at the picture's img tag, turns each half into plain text with
 * HtmlToText, and shows the halves in two text boxes above and below the picture. Save calls
 * GetTemplate, which returns the original markup with "$Grid$" restored when no text has changed,
 * and otherwise rebuilds the body from the edited text with TextToHtml. Printing lays the lines
 * and the picture out as blocks across pages: BeginPrint builds the block list, and each PrintPage
 * resumes at printIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SystemClass;
using wsTrekkerWinServices;

namespace Trekker07.TextEditor
{
    /// <summary>
    /// Shows a text template (XHTML) as editable text with the grid picture where the template's
    /// "$Grid$" was (the callers have put an img tag pointing at imagePath there). Save writes the
    /// template back to the server with "$Grid$" in place of the picture; Print prints text and picture.
    /// </summary>
    public class frmTextEditor : Form
    {
        /// <summary>Document type of the print templates (the type the open dialog lists).</summary>
        private const char TemplateDocType = 'T';

        /// <summary>
        /// The template as given; imageTag's Index and Length are positions in this string, used
        /// both when splitting it and when saving.
        /// </summary>
        private readonly string originalXhtml;
        private readonly string fileName;
        private readonly long formId;
        private readonly Match imageTag;
        private readonly TextBox txtBefore;
        private readonly TextBox txtAfter;
        private readonly PictureBox picGrid;
        private readonly PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// Set once either text box changes; it decides which of the two ways GetTemplate uses to
        /// build the template.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Built by printDoc_BeginPrint; printIndex is the next block to print and carries over
        /// from one page to the next.
        /// </summary>
        private List<object> printBlocks;
        private int printIndex;

        public frmTextEditor(string xhtml, string fileName, string imagePath, long formId)
        {
            originalXhtml = xhtml ?? "";
            this.fileName = fileName ?? "";
            this.formId = formId;
            Text = "Text Editor - " + this.fileName;
            Size = new Size(800, 600);

            imageTag = FindImageTag(originalXhtml, imagePath);
            // Without an img tag, all the text goes into the upper box and the lower box starts
            // empty.
            string lvBefore = imageTag.Success ? originalXhtml.Substring(0, imageTag.Index) : originalXhtml;
            string lvAfter = imageTag.Success ? originalXhtml.Substring(imageTag.Index + imageTag.Length) : "";

            txtBefore = NewTextBox(HtmlToText(lvBefore));
            txtAfter = NewTextBox(HtmlToText(lvAfter));
            picGrid = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, Image = LoadImage(imagePath) };
            Panel pnlGrid = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            pnlGrid.Controls.Add(picGrid);

            TableLayoutPanel tlpBody = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            tlpBody.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tlpBody.RowStyles.Add(new RowStyle(SizeType.Percent, 30));
            // Without a picture, its row gets no height.
            tlpBody.RowStyles.Add(new RowStyle(SizeType.Percent, picGrid.Image == null ? 0 : 45));
            tlpBody.RowStyles.Add(new RowStyle(SizeType.Percent, 25));
            tlpBody.Controls.Add(txtBefore, 0, 0);
            tlpBody.Controls.Add(pnlGrid, 0, 1);
            tlpBody.Controls.Add(txtAfter, 0, 2);

            ToolStrip tsEditor = new ToolStrip();
            tsEditor.Items.Add(new ToolStripButton("&Save", null, tsbSave_Click) { Name = "tsbSave" });
            tsEditor.Items.Add(new ToolStripButton("&Print", null, tsbPrint_Click) { Name = "tsbPrint" });
            Controls.Add(tlpBody);
            Controls.Add(tsEditor);

            // The caret starts at the top, with nothing selected.
            Shown += delegate { txtBefore.Select(0, 0); };
            // Attached after the boxes are filled, so loading the text does not count as a change.
            txtBefore.TextChanged += delegate { isModified = true; };
            txtAfter.TextChanged += delegate { isModified = true; };
            printDoc.DocumentName = this.fileName;
            printDoc.BeginPrint += printDoc_BeginPrint;
            printDoc.PrintPage += printDoc_PrintPage;
        }

        private static TextBox NewTextBox(string text)
        {
            TextBox lvText = new TextBox { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Vertical };
            // An empty text gives no lines, because splitting "" would yield one empty line.
            lvText.Lines = text.Length == 0 ? new string[0] : text.Split('\n');
            return lvText;
        }

        private static string GetText(TextBox textBox)
        {
            // Joins with "\n", the separator NewTextBox split on, so line breaks survive the round
            // trip.
            return string.Join("\n", textBox.Lines);
        }

        /// <summary>The img tag whose src is the image path, else the first img tag.</summary>
        private static Match FindImageTag(string xhtml, string imagePath)
        {
            Match lvFirst = Match.Empty;
            // Tags are matched case-insensitively. A tag containing the path is returned at once;
            // otherwise the first tag is kept. With no img tag at all, the result is Match.Empty,
            // whose Success is false.
            foreach (Match lvTag in Regex.Matches(xhtml, @"<img\b[^>]*>", RegexOptions.IgnoreCase))
            {
                if (!string.IsNullOrEmpty(imagePath) && lvTag.Value.Contains(imagePath))
                {
                    return lvTag;
                }
                if (!lvFirst.Success)
                {
                    lvFirst = lvTag;
                }
            }
            return lvFirst;
        }

        private static Image LoadImage(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                return null;
            }
            // On a system whose separator is '/', a path not found as given is tried again with
            // backslashes turned into slashes.
            string lvPath = Path.DirectorySeparatorChar == '/' && !File.Exists(imagePath) ? imagePath.Replace('\\', '/') : imagePath;
            if (!File.Exists(lvPath))
            {
                return null;
            }
            // Copied from a stream so that the file is not kept open.
            using (MemoryStream lvStream = new MemoryStream(File.ReadAllBytes(lvPath)))
            using (Image lvImage = Image.FromStream(lvStream))
            {
                // The Bitmap copy does not depend on the stream, so the stream and the image read
                // from it can be disposed here. The form owns the copy and disposes it in Dispose.
                return new Bitmap(lvImage);
            }
        }

        /// <summary>Block ends become line ends, other tags go, entities are decoded.</summary>
        private static string HtmlToText(string html)
        {
            // Whole head, script and style elements are removed together with their content.
            string lvText = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Raw line breaks in markup are only whitespace, so they become spaces before the tags
            // decide where lines end.
            lvText = Regex.Replace(lvText, @"[\r\n]+", " ");
            lvText = Regex.Replace(lvText, @"<br\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            lvText = Regex.Replace(lvText, @"</(p|div|h[1-6]|li|tr|table|ul|ol)\s*>", "\n", RegexOptions.IgnoreCase);
            // Each table cell ends in a tab.
            lvText = Regex.Replace(lvText, @"</t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            lvText = Regex.Replace(lvText, @"<[^>]*>", "");
            lvText = WebUtility.HtmlDecode(lvText);
            // Example: "<p>A &amp; B</p>\r\n<p>C</p>" is "A & B\n C\n" after decoding; this step
            // drops the space after the line end, and the trim leaves "A & B\nC".
            lvText = Regex.Replace(lvText, @"[ \t]*\n[ ]*", "\n");
            return lvText.Trim('\n', ' ');
        }

        private static string TextToHtml(string text)
        {
            string lvHtml = "";
            foreach (string lvLine in text.Split('\n'))
            {
                // Each line becomes one paragraph with its text HTML-encoded. An empty line gets a
                // non-breaking space so it stays as a blank paragraph: "A\n\nB" gives
                // "<p>A</p><p>&#160;</p><p>B</p>".
                lvHtml += "<p>" + (lvLine.Length == 0 ? "&#160;" : WebUtility.HtmlEncode(lvLine)) + "</p>";
            }
            // An empty text gives no paragraph at all.
            return text.Length == 0 ? "" : lvHtml;
        }

        /// <summary>
        /// The template to store: the original with "$Grid$" back in place of the picture when the
        /// text is unchanged, else the edited text as paragraphs inside the original's body tags.
        /// </summary>
        private string GetTemplate()
        {
            if (!isModified)
            {
                // Unchanged text keeps the original markup exactly, with only the img tag replaced
                // by "$Grid$".
                return imageTag.Success ? originalXhtml.Substring(0, imageTag.Index) + "$Grid$" + originalXhtml.Substring(imageTag.Index + imageTag.Length) : originalXhtml;
            }
            string lvStart = "";
            string lvEnd = "";
            // Everything up to and including the body start tag, and everything from the body end
            // tag on, is kept. Without a body element both parts stay empty and the result is the
            // paragraphs alone.
            Match lvBody = Regex.Match(originalXhtml, @"^(.*?<body\b[^>]*>).*?(</body\s*>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (lvBody.Success)
            {
                lvStart = lvBody.Groups[1].Value;
                lvEnd = lvBody.Groups[2].Value;
            }
            // The "$Grid$" placeholder goes between the two texts only when the original had an
            // img tag.
            return lvStart + TextToHtml(GetText(txtBefore)) + (imageTag.Success ? "<div>$Grid$</div>" : "") + TextToHtml(GetText(txtAfter)) + lvEnd;
        }

        private void tsbSave_Click(object sender, EventArgs e)
        {
            // Saved under the same file name and form id with the template document type; the
            // modified flag is left as it is.
            new wsTextEditor().wsSaveText(fileName, TemplateDocType, GetTemplate(), formId);
            GlobalError.Show("Saved", Text);
        }

        private void tsbPrint_Click(object sender, EventArgs e)
        {
            // Printing starts only when the print dialog is confirmed.
            using (PrintDialog lvDialog = new PrintDialog { Document = printDoc, UseEXDialog = true })
            {
                if (lvDialog.ShowDialog(this) == DialogResult.OK)
                {
                    printDoc.Print();
                }
            }
        }

        /// <summary>Lines of text (strings) and the picture (an Image), printed top to bottom.</summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // The lines are copied when printing begins, so the text is printed as it is at that
            // moment. Resetting printIndex lets the document be printed again.
            printBlocks = new List<object>(txtBefore.Lines);
            if (picGrid.Image != null)
            {
                printBlocks.Add(picGrid.Image);
            }
            printBlocks.AddRange(txtAfter.Lines);
            printIndex = 0;
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle lvBounds = e.MarginBounds;
            float lvTop = lvBounds.Top;
            // The upper text box's font is used; it belongs to that control and is not disposed
            // here.
            Font lvFont = txtBefore.Font;
            while (printIndex < printBlocks.Count)
            {
                object lvBlock = printBlocks[printIndex];
                SizeF lvSize;
                if (lvBlock is Image)
                {
                    Image lvImage = (Image)lvBlock;
                    // Shrinks the picture to fit both the page width and height and never enlarges
                    // it: 1600 by 800 on an 800 by 1000 area gives min(0.5, 1.25) = 0.5, so 800 by
                    // 400.
                    float lvScale = Math.Min(1f, Math.Min(lvBounds.Width / (float)lvImage.Width, lvBounds.Height / (float)lvImage.Height));
                    lvSize = new SizeF(lvImage.Width * lvScale, lvImage.Height * lvScale);
                }
                else
                {
                    // An empty line is measured as one space so a blank line still takes a line's
                    // height; lines longer than the margin width wrap.
                    string lvLine = ((string)lvBlock).Length == 0 ? " " : (string)lvBlock;
                    lvSize = e.Graphics.MeasureString(lvLine, lvFont, lvBounds.Width);
                }
                // A block that does not fit goes to the next page, unless the page is still empty.
                if (lvTop + lvSize.Height > lvBounds.Bottom && lvTop > lvBounds.Top)
                {
                    e.HasMorePages = true;
                    return;
                }
                if (lvBlock is Image)
                {
                    e.Graphics.DrawImage((Image)lvBlock, lvBounds.Left, lvTop, lvSize.Width, lvSize.Height);
                }
                else
                {
                    e.Graphics.DrawString((string)lvBlock, lvFont, Brushes.Black, new RectangleF(lvBounds.Left, lvTop, lvBounds.Width, lvSize.Height));
                }
                lvTop += lvSize.Height;
                printIndex++;
            }
            e.HasMorePages = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The form owns printDoc and the Bitmap made by LoadImage, so it disposes both.
                printDoc.Dispose();
                if (picGrid.Image != null)
                {
                    picGrid.Image.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
