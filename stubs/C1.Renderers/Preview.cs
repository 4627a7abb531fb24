// Plain stand-in for ComponentOne's C1Preview document, HTML exporter and print preview control, written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace C1.C1Preview
{
    public enum OutputRange { All }

    public abstract partial class RenderObject
    {
    }

    public partial class RenderImage : RenderObject
    {
        public RenderImage()
        {
        }

        public RenderImage(Image image)
        {
            Image = image;
        }

        public Image Image { get; set; }
    }

    public partial class RenderObjectCollection : List<RenderObject>
    {
    }

    public partial class RenderArea : RenderObject
    {
        public RenderObjectCollection Children { get; } = new RenderObjectCollection();
    }

    /// <summary>
    /// A document of render objects (pictures): one picture a page when previewed or printed,
    /// written to HTML (with the pictures as PNG files) or PDF by Export.
    /// </summary>
    public partial class C1PrintDocument
    {
        public RenderArea Body { get; } = new RenderArea();

        /// <summary>Pages are laid out when they are drawn, so there is nothing to prepare here.</summary>
        public void Generate()
        {
        }

        public void Export(string fileName)
        {
            Export(fileName, false);
        }

        /// <summary>Writes the document in the format its file extension names (HTML when none is known).</summary>
        public void Export(string fileName, bool showProgress)
        {
            ExportFile(Files.Target(fileName), Path.GetExtension(fileName).ToLowerInvariant());
        }

        public void Export(string fileName, C1.C1Preview.Export.ExportProvider provider, OutputRange range, bool showProgress)
        {
            ExportFile(Files.Target(fileName), provider.DefaultExtension);
        }

        public void Print()
        {
            Print(new PrinterSettings());
        }

        public void Print(PrinterSettings printerSettings)
        {
            using (PrintDocument document = CreatePrintDocument())
            {
                document.PrinterSettings = printerSettings;
                document.Print();
            }
        }

        internal IEnumerable<Image> Images
        {
            get
            {
                foreach (RenderObject item in Body.Children)
                {
                    RenderImage image = item as RenderImage;
                    if (image != null && image.Image != null)
                    {
                        yield return image.Image;
                    }
                }
            }
        }

        internal virtual void ExportFile(string path, string extension)
        {
            if (extension == ".pdf")
            {
                Files.WritePdf(path, this);
            }
            else
            {
                new C1.C1Preview.Export.HtmlExporter { Document = this }.Export(path);
            }
        }

        /// <summary>HTML body content of the document; the pictures are written to imageFolder as 0.png, 1.png ….</summary>
        internal virtual string HtmlBody(string imageDirectory, string imageFolder)
        {
            StringBuilder html = new StringBuilder();
            int index = 0;
            if (Directory.Exists(imageDirectory))
            {
                foreach (string old in Directory.GetFiles(imageDirectory, "*.png"))
                {
                    int number;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(old), out number))
                    {
                        File.Delete(old);
                    }
                }
            }
            foreach (Image image in Images)
            {
                Directory.CreateDirectory(imageDirectory);
                image.Save(Path.Combine(imageDirectory, index + ".png"), ImageFormat.Png);
                html.AppendLine("<p><img src=\"" + imageFolder + "/" + index + ".png\" border=\"0\"/></p>");
                index++;
            }
            return html.ToString();
        }

        internal virtual int PageCount(Rectangle bounds)
        {
            return Math.Max(1, new List<Image>(Images).Count);
        }

        /// <summary>Draws one page into bounds: here the page's picture, shrunk to fit.</summary>
        internal virtual void DrawPage(Graphics g, Rectangle bounds, int page)
        {
            List<Image> images = new List<Image>(Images);
            if (page < images.Count)
            {
                Image image = images[page];
                float scale = Math.Min(1f, Math.Min(bounds.Width / (float)image.Width, bounds.Height / (float)image.Height));
                g.DrawImage(image, bounds.X, bounds.Y, image.Width * scale, image.Height * scale);
            }
        }

        internal PrintDocument CreatePrintDocument()
        {
            PrintDocument document = new PrintDocument();
            int page = 0;
            document.BeginPrint += (s, e) => page = 0;
            document.PrintPage += (s, e) =>
            {
                // Mono's printer Graphics sets text at points (fonts at their size in pixels) but lines in the page unit (1/100 inch): drawn in points scaled to hundredths, both land together.
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ScaleTransform(0.72f, 0.72f);
                DrawPage(e.Graphics, e.MarginBounds, page);
                page++;
                e.HasMorePages = page < PageCount(e.MarginBounds);
            };
            return document;
        }
    }
}

namespace C1.C1Preview.Export
{
    public partial class ExportProvider
    {
        internal ExportProvider(string defaultExtension)
        {
            DefaultExtension = defaultExtension;
        }

        public string DefaultExtension { get; }
    }

    public static partial class ExportProviders
    {
        public static readonly ExportProvider XlsExportProvider = new ExportProvider(".xls");
    }

    /// <summary>Writes a document as an HTML file, its pictures as 0.png, 1.png … in ImageFolder beside it.</summary>
    public partial class HtmlExporter
    {
        public C1PrintDocument Document { get; set; }
        public bool ShowOptions { get; set; } = true;
        /// <summary>Folder of the pictures, relative to the HTML file; by default "&lt;file name&gt;_files".</summary>
        public string ImageFolder { get; set; }

        public void Export(string fileName)
        {
            string path = Files.Target(fileName);
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (string.IsNullOrEmpty(ImageFolder))
            {
                ImageFolder = Path.GetFileNameWithoutExtension(path) + "_files";
            }
            string imageDirectory = Path.Combine(directory, Files.Local(ImageFolder));
            string body = Document == null ? "" : Document.HtmlBody(imageDirectory, ImageFolder.Replace('\\', '/'));
            File.WriteAllText(path, "<html>\r\n<head><meta charset=\"utf-8\"/></head>\r\n<body>\r\n" + body + "</body>\r\n</html>\r\n", Encoding.UTF8);
        }
    }
}

namespace C1.Win.C1Preview
{
    public enum ZoomModeEnum { ActualSize, PageWidth, WholePage }

    /// <summary>The page view of the preview control: draws the document's pages one below the other.</summary>
    public partial class C1PreviewPane : ScrollableControl
    {
        internal static readonly Size PageSize = new Size(850, 1100);
        internal static readonly Rectangle PageBounds = new Rectangle(50, 50, 750, 1000);
        private ZoomModeEnum _zoomMode = ZoomModeEnum.PageWidth;
        private C1.C1Preview.C1PrintDocument _document;

        public C1PreviewPane()
        {
            AutoScroll = true;
            BackColor = SystemColors.AppWorkspace;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public ZoomModeEnum ZoomMode
        {
            get { return _zoomMode; }
            set { _zoomMode = value; UpdateLayout(); }
        }

        internal C1.C1Preview.C1PrintDocument Document
        {
            get { return _document; }
            set { _document = value; UpdateLayout(); }
        }

        private float Zoom
        {
            get
            {
                float width = Math.Max(1, ClientSize.Width - 20) / (float)PageSize.Width;
                float whole = Math.Min(width, Math.Max(1, ClientSize.Height - 20) / (float)PageSize.Height);
                return _zoomMode == ZoomModeEnum.ActualSize ? 1f : _zoomMode == ZoomModeEnum.PageWidth ? width : whole;
            }
        }

        private void UpdateLayout()
        {
            int pages = _document == null ? 0 : _document.PageCount(PageBounds);
            AutoScrollMinSize = new Size((int)(PageSize.Width * Zoom) + 20, (int)((PageSize.Height + 10) * Zoom * pages) + 20);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_document == null)
            {
                return;
            }
            int pages = _document.PageCount(PageBounds);
            float zoom = Zoom;
            for (int page = 0; page < pages; page++)
            {
                float top = AutoScrollPosition.Y + 10 + page * (PageSize.Height + 10) * zoom;
                if (top > e.ClipRectangle.Bottom || top + PageSize.Height * zoom < e.ClipRectangle.Top)
                {
                    continue;
                }
                e.Graphics.ResetTransform();
                e.Graphics.TranslateTransform(AutoScrollPosition.X + 10, AutoScrollPosition.Y + 10 + page * (PageSize.Height + 10) * zoom);
                e.Graphics.ScaleTransform(zoom, zoom);
                e.Graphics.FillRectangle(Brushes.White, 0, 0, PageSize.Width, PageSize.Height);
                e.Graphics.DrawRectangle(Pens.Gray, 0, 0, PageSize.Width, PageSize.Height);
                _document.DrawPage(e.Graphics, PageBounds, page);
            }
        }
    }

    /// <summary>A preview control showing a C1Report or C1PrintDocument.</summary>
    public partial class C1PrintPreviewControl : UserControl
    {
        private object _document;

        public C1PrintPreviewControl()
        {
            PreviewPane.Dock = DockStyle.Fill;
            Controls.Add(PreviewPane);
        }

        public C1PreviewPane PreviewPane { get; } = new C1PreviewPane();

        /// <summary>Whether the page list beside the pages is shown (this control has none; the setting is kept).</summary>
        public bool NavigationPanelVisible { get; set; } = true;

        /// <summary>The document shown: a C1Report or a C1PrintDocument, kept as set.</summary>
        public object Document
        {
            get { return _document; }
            set
            {
                _document = value;
                PreviewPane.Document = value as C1.C1Preview.C1PrintDocument ?? (value as C1.C1Report.C1Report)?.Pages;
            }
        }
    }
}
