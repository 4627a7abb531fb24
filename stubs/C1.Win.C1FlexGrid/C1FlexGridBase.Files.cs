// Replacement for ComponentOne's C1FlexGrid, written from this project's callers: saving to Excel (NPOI) and text files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGridBase
    {
        /// <summary>Rows to write: fixed rows when asked, and only shown rows with VisibleOnly.</summary>
        internal List<int> ExportRows(bool includeFixed, bool visibleOnly)
        {
            EnsureLayout();
            List<int> list = new List<int>();
            for (int r = includeFixed ? 0 : Rows.Fixed; r < Rows.Count; r++)
            {
                if (!visibleOnly || (Rows[r].Visible && !_treeHidden[r])) list.Add(r);
            }
            return list;
        }

        internal List<int> ExportCols(bool includeFixed, bool visibleOnly)
        {
            List<int> list = new List<int>();
            for (int c = includeFixed ? 0 : Cols.Fixed; c < Cols.Count; c++)
            {
                if (!visibleOnly || (Cols[c].Visible && Cols[c].WidthDisplay > 0)) list.Add(c);
            }
            return list;
        }

        public void SaveExcel(string fileName, FileFlags flags) { SaveExcel(fileName, "", flags); }

        /// <summary>Writes an .xls workbook, or .xlsx when the flags ask for OpenXml or the file name ends in .xlsx.</summary>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            bool xlsx = (flags & FileFlags.OpenXml) != 0 || fileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase);
            IWorkbook wb = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            string name = string.IsNullOrEmpty(sheetName) ? (string.IsNullOrEmpty(Name) ? "Sheet1" : Name) : sheetName;
            ISheet sheet = wb.CreateSheet(WorkbookUtil.CreateSafeSheetName(name));
            bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
            List<int> rows = ExportRows(includeFixed, (flags & FileFlags.VisibleOnly) != 0);
            List<int> cols = ExportCols(includeFixed, (flags & FileFlags.VisibleOnly) != 0);
            IFont bold = wb.CreateFont();
            bold.IsBold = true;
            ICellStyle boldStyle = wb.CreateCellStyle();
            boldStyle.SetFont(bold);
            IDataFormat df = wb.CreateDataFormat();
            Dictionary<string, ICellStyle> formats = new Dictionary<string, ICellStyle>();
            Func<string, bool, ICellStyle> styleFor = (fmt, isBold) =>
            {
                string key = fmt + (isBold ? "|b" : "");
                if (!formats.TryGetValue(key, out ICellStyle s))
                {
                    s = wb.CreateCellStyle();
                    s.DataFormat = df.GetFormat(fmt);
                    if (isBold) s.SetFont(bold);
                    formats[key] = s;
                }
                return s;
            };
            int fixedOut = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                int r = rows[i];
                bool header = r < Rows.Fixed;
                if (header) fixedOut++;
                IRow xr = sheet.CreateRow(i);
                for (int j = 0; j < cols.Count; j++)
                {
                    int c = cols[j];
                    object v = GetData(r, c);
                    if (v == null) continue;
                    ICell cell = xr.CreateCell(j);
                    bool isBold = header || Rows[r].IsSubtotal || c < Cols.Fixed;
                    string fmt = header ? "" : ExcelFormat(Cols[c].Format);
                    if (v is DateTime d)
                    {
                        cell.SetCellValue(d);
                        cell.CellStyle = styleFor(fmt.Length > 0 ? fmt : (d.TimeOfDay == TimeSpan.Zero ? "dd/mm/yyyy" : "dd/mm/yyyy hh:mm"), isBold);
                    }
                    else if (!(v is string) && !(v is bool) && TryNumber(v, out decimal n))
                    {
                        cell.SetCellValue((double)n);
                        if (fmt.Length > 0) cell.CellStyle = styleFor(fmt, isBold);
                        else if (isBold) cell.CellStyle = boldStyle;
                    }
                    else
                    {
                        cell.SetCellValue(Convert.ToString(v, CultureInfo.CurrentCulture));
                        if (isBold) cell.CellStyle = boldStyle;
                    }
                }
            }
            for (int j = 0; j < cols.Count; j++)
            {
                sheet.SetColumnWidth(j, Math.Min(255 * 256, Math.Max(1, Cols[cols[j]].WidthDisplay) * 256 / 7));
            }
            // Merged cells are written as shown (header lines merged across the sheet).
            AddMergedRegions(sheet, rows, cols);
            if ((flags & FileFlags.NoFreezing) == 0 && fixedOut > 0) sheet.CreateFreezePane(0, fixedOut);
            string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                wb.Write(fs);
            }
        }

        private void AddMergedRegions(ISheet sheet, List<int> rows, List<int> cols)
        {
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < rows.Count; i++)
            {
                int r = rows[i];
                if (!Rows[r].AllowMerging && MergedRanges.Count == 0 && !(r < Rows.Fixed && _allowMerging == AllowMergingEnum.FixedOnly)) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    CellRange m = GetMergedRange(r, cols[j], false);
                    if (m.IsSingleCell) continue;
                    int i1 = rows.FindIndex(x => x >= m.TopRow), i2 = rows.FindLastIndex(x => x <= m.BottomRow);
                    int j1 = cols.FindIndex(x => x >= m.LeftCol), j2 = cols.FindLastIndex(x => x <= m.RightCol);
                    if ((i1 == i2 && j1 == j2) || !seen.Add(i1 + "," + j1 + "," + i2 + "," + j2)) continue;
                    sheet.AddMergedRegion(new CellRangeAddress(i1, i2, j1, j2));
                }
            }
        }

        // .NET numeric formats ("N2", "F2", "0.00") as Excel number formats.
        private static string ExcelFormat(string fmt)
        {
            if (string.IsNullOrEmpty(fmt)) return "";
            char k = char.ToUpperInvariant(fmt[0]);
            if ((k == 'N' || k == 'F') && (fmt.Length == 1 || int.TryParse(fmt.Substring(1), out _)))
            {
                int d = fmt.Length == 1 ? 2 : int.Parse(fmt.Substring(1));
                return (k == 'N' ? "#,##0" : "0") + (d > 0 ? "." + new string('0', d) : "");
            }
            foreach (char ch in fmt)
            {
                if ("0#.,%".IndexOf(ch) < 0) return "";
            }
            return fmt;
        }

        public void SaveGrid(string fileName, FileFormatEnum format) { SaveGrid(fileName, format, FileFlags.IncludeFixedCells); }

        /// <summary>TextComma writes CSV, TextTab and Text tab-separated text, Excel a workbook as SaveExcel.</summary>
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags)
        {
            if (format == FileFormatEnum.Excel)
            {
                SaveExcel(fileName, "", flags);
                return;
            }
            char sep = format == FileFormatEnum.TextComma ? ',' : '\t';
            bool includeFixed = (flags & (FileFlags.IncludeFixedCells | FileFlags.ColumnHeaders)) != 0;
            bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            List<int> rows = ExportRows(includeFixed, visibleOnly);
            List<int> cols = ExportCols((flags & FileFlags.IncludeFixedCells) != 0, visibleOnly);
            StringBuilder sb = new StringBuilder();
            foreach (int r in rows)
            {
                for (int j = 0; j < cols.Count; j++)
                {
                    if (j > 0) sb.Append(sep);
                    string s = (flags & FileFlags.Formatted) != 0 || r < Rows.Fixed ? GetDataDisplay(r, cols[j]) : Convert.ToString(GetData(r, cols[j]), CultureInfo.CurrentCulture) ?? "";
                    if (s.IndexOf(sep) >= 0 || s.IndexOf('"') >= 0 || s.IndexOf('\n') >= 0 || s.IndexOf('\r') >= 0)
                    {
                        s = "\"" + s.Replace("\"", "\"\"") + "\"";
                    }
                    sb.Append(s);
                }
                sb.Append("\r\n");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(true));
        }
    }
}
