using System;
using System.Collections.Generic;
using ContractManager.Utilities.Helpers;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace ContractManager.Services.Exporters
{
    /// <summary>
    /// Base of the Excel exporters: one workbook with a single sheet, built row by row. A
    /// highlighted row (a header or a section title) has a grey fill; a data row has none. Each
    /// cell style is made once per workbook and reused.
    /// </summary>
    public abstract class ExcelExporterBase
    {
        private const string DateFormat = "dd-mmm-yyyy";
        private const string NumberFormat = "#,##0.00";

        private readonly Dictionary<string, ICellStyle> _styles = new Dictionary<string, ICellStyle>();
        private readonly ISheet _sheet;

        /// <summary>
        /// The look of a cell. Text is the plain look, used when a call names none.
        /// </summary>
        protected enum Style
        {
            Text,
            RowTitle,
            Heading,
            SubHeading,
            Label,
            TableHeader,
            FullValue,
            Data,
            BoldTitle,
            BoldCenteredWithBorder,
            BoldUnderline,
            DefaultWithBorder
        }

        protected ExcelExporterBase()
        {
            Workbook = new HSSFWorkbook();
            _sheet = Workbook.CreateSheet();
            _sheet.DefaultColumnWidth = 20;
        }

        protected IWorkbook Workbook { get; }

        /// <summary>
        /// Creates the row at index with a grey fill, which its empty cells show too.
        /// </summary>
        protected IRow HighlightedRow(int index)
        {
            var row = _sheet.CreateRow(index);
            row.RowStyle = GetStyle(Style.Text, true, null);
            return row;
        }

        /// <summary>
        /// Creates the plain row at index.
        /// </summary>
        protected IRow DataRow(int index)
        {
            return _sheet.CreateRow(index);
        }

        /// <summary>
        /// Merges the cells from firstRow to lastRow and firstColumn to lastColumn, all inclusive.
        /// </summary>
        protected void MergeCells(int firstRow, int lastRow, int firstColumn, int lastColumn)
        {
            _sheet.AddMergedRegion(new CellRangeAddress(firstRow, lastRow, firstColumn, lastColumn));
        }

        protected void SetValue(IRow row, int column, string value, Style style = Style.Text)
        {
            CreateCell(row, column, style, null).SetCellValue(value);
        }

        protected void SetValue(IRow row, int column, int value, Style style = Style.Text)
        {
            CreateCell(row, column, style, null).SetCellValue(value);
        }

        /// <summary>
        /// An amount, written as a number with two decimals; no value leaves the cell empty.
        /// </summary>
        protected void SetValue(IRow row, int column, decimal? value, Style style = Style.Text)
        {
            var cell = CreateCell(row, column, style, NumberFormat);
            if (value.HasValue)
                cell.SetCellValue((double)value.Value);
        }

        /// <summary>
        /// A date, written as an Excel date value; no value leaves the cell empty.
        /// </summary>
        protected void SetValue(IRow row, int column, DateTime? value, Style style = Style.Text)
        {
            var cell = CreateCell(row, column, style, DateFormat);
            if (value.HasValue)
                cell.SetCellValue(value.Value);
        }

        /// <summary>
        /// A date, written as text in the given DateTimeHelper format.
        /// </summary>
        protected void SetValue(IRow row, int column, DateTime? value, DateTimeHelper.DateStringType type, Style style = Style.Text)
        {
            CreateCell(row, column, style, null).SetCellValue(DateTimeHelper.ToString(value, type));
        }

        private ICell CreateCell(IRow row, int column, Style style, string format)
        {
            var cell = row.CreateCell(column);
            // A cell in a highlighted row keeps the row's fill.
            cell.CellStyle = GetStyle(style, row.RowStyle != null, format);
            return cell;
        }

        private ICellStyle GetStyle(Style style, bool highlighted, string format)
        {
            var key = $"{style}|{highlighted}|{format}";
            if (_styles.TryGetValue(key, out var cellStyle))
                return cellStyle;

            cellStyle = Workbook.CreateCellStyle();
            var font = Workbook.CreateFont();
            switch (style)
            {
                case Style.BoldTitle:
                    font.IsBold = true;
                    font.FontHeightInPoints = 16;
                    break;
                case Style.Heading:
                    font.IsBold = true;
                    font.FontHeightInPoints = 14;
                    break;
                case Style.SubHeading:
                    font.IsBold = true;
                    font.FontHeightInPoints = 12;
                    break;
                case Style.RowTitle:
                case Style.Label:
                case Style.TableHeader:
                case Style.FullValue:
                case Style.BoldCenteredWithBorder:
                    font.IsBold = true;
                    break;
                case Style.BoldUnderline:
                    font.IsBold = true;
                    font.Underline = FontUnderlineType.Single;
                    break;
            }
            cellStyle.SetFont(font);

            if (style == Style.TableHeader || style == Style.FullValue || style == Style.BoldCenteredWithBorder)
                cellStyle.Alignment = HorizontalAlignment.Center;

            if (style == Style.TableHeader || style == Style.FullValue || style == Style.BoldCenteredWithBorder ||
                style == Style.Data || style == Style.DefaultWithBorder)
            {
                cellStyle.BorderTop = BorderStyle.Thin;
                cellStyle.BorderBottom = BorderStyle.Thin;
                cellStyle.BorderLeft = BorderStyle.Thin;
                cellStyle.BorderRight = BorderStyle.Thin;
            }

            if (highlighted)
            {
                cellStyle.FillForegroundColor = IndexedColors.Grey25Percent.Index;
                cellStyle.FillPattern = FillPattern.SolidForeground;
            }

            if (format != null)
                cellStyle.DataFormat = Workbook.CreateDataFormat().GetFormat(format);

            _styles[key] = cellStyle;
            return cellStyle;
        }
    }
}
