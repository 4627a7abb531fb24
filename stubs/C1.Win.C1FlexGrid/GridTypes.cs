// Replacement for ComponentOne's C1FlexGrid, written from this project's callers: enums, event arguments and hit-test info.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Only part of the library's AggregateEnum is declared here; the library also has aggregates
    /// such as Percent, Max and Min, and Percent comes before Count. Because of that, the numbers
    /// behind Count and Average here are not the library's.
    /// </summary>
    public enum AggregateEnum { None, Clear, Sum, Count, Average }

    /// <summary>
    /// The library's AllowMergingEnum also has RestrictRows, RestrictCols, RestrictAll and Custom,
    /// which come before FixedOnly. Here they are left out, so the numbers behind FixedOnly, Spill
    /// and Nodes are not the library's.
    /// </summary>
    public enum AllowMergingEnum { None, Free, FixedOnly, Spill, Nodes }

    public enum AllowSortingEnum { None, SingleColumn }

    public enum AllowDraggingEnum { None, Columns }

    public enum BorderStyleEnum { None, Flat, Double, Raised, Solid }

    public enum SelectionModeEnum { Default, Cell, CellRange, Row }

    public enum SubtotalPositionEnum { AboveData, BelowData }

    [Flags]
    public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, ButtonBar = 4 }

    public enum TextAlignEnum
    {
        LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom
    }

    /// <summary>
    /// The library's ImageAlignEnum begins with LeftTop and has about a dozen members, including
    /// Scale, Tile and Hide. In this stub CenterCenter is 0 and Stretch is 1, so the two numbers
    /// differ from the library's.
    /// </summary>
    public enum ImageAlignEnum { CenterCenter, Stretch }

    public enum DrawModeEnum { Normal, OwnerDraw }

    /// <summary>Text is tab-separated like TextTab; Excel writes an .xls (or .xlsx) workbook.</summary>
    public enum FileFormatEnum { TextComma, TextTab, Excel, Text }

    [Flags]
    public enum FileFlags
    {
        None = 0,
        IncludeFixedCells = 1,
        VisibleOnly = 2,
        SaveMergedRanges = 4,
        LoadMergedRanges = 8,
        IncludeMergedRanges = 16,
        NoFreezing = 32,
        OpenXml = 64,
        Formatted = 128,
        ColumnHeaders = 256
    }

    [Flags]
    public enum PrintGridFlags { None = 0, ActualSize = 1, ShowPreviewDialog = 2 }

    public enum HitTestTypeEnum { None, Cell, ColumnHeader, RowHeader, FixedCell }

    public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }

    public partial class HitTestInfo
    {
        public HitTestInfo(HitTestTypeEnum type, int row, int col)
        {
            Type = type;
            Row = row;
            Column = col;
        }
        public HitTestTypeEnum Type { get; }
        public int Row { get; }
        public int Column { get; }
    }

    public partial class BeforeMouseDownEventArgs : CancelEventArgs
    {
        public BeforeMouseDownEventArgs(MouseButtons button, int x, int y)
        {
            Button = button;
            X = x;
            Y = y;
        }
        public MouseButtons Button { get; }
        public int X { get; }
        public int Y { get; }
    }

    public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);

    /// <summary>Raised for each painted cell when DrawMode is OwnerDraw; Text and Image may be replaced, Handled skips the default drawing.</summary>
    public partial class OwnerDrawCellEventArgs : EventArgs
    {
        public OwnerDrawCellEventArgs(Graphics graphics, int row, int col, Rectangle bounds, string text, Image image, CellStyle style)
        {
            Graphics = graphics;
            Row = row;
            Col = col;
            Bounds = bounds;
            Text = text;
            Image = image;
            Style = style;
        }
        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public Rectangle Bounds { get; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public CellStyle Style { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

    public partial class SortColEventArgs : CancelEventArgs
    {
        public SortColEventArgs(int col, SortFlags order)
        {
            Col = col;
            Order = order;
        }
        public int Col { get; }
        public SortFlags Order { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
}
