/*
 * Builds iTextSharp table cells in Helvetica: each public method turns its value into text and
 * passes it, with a font from GetFont, to CreateCell, then appends the cell to the table. The
 * table places cells in the order they are added, filling each row left to right before starting
 * the next, so callers add cells in reading order. Headings differ from text cells by a bold
 * default style, a grey default background and a foreground colour option; only text cells take a
 * minimum height.
 */
using System;
using System.Globalization;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace ContractManager.Utilities.Helpers
{
    /// <summary>
    /// Adds one cell at a time to a PdfPTable; colspan says how many of the table's columns the
    /// cell fills.
    /// </summary>
    public static class PdfHelper
    {
        /// <summary>
        /// Font choice for GetFont: Normal and any value not listed there give 9 pt plain, Regular
        /// gives 8 pt plain, Label gives 9 pt italic, and the rest are bold at 9 to 14 pt.
        /// </summary>
        public enum Style
        {
            Normal,
            Regular,
            Bold,
            BoldItalic,
            Label,
            SubTitle,
            Large,
            Medium,
            Small
        }

        /// <summary>
        /// The values are iText's own alignment constants, so CreateCell casts them straight to the
        /// int the cell expects.
        /// </summary>
        public enum HorizontalAlignment
        {
            Left = Element.ALIGN_LEFT,
            Center = Element.ALIGN_CENTER,
            Right = Element.ALIGN_RIGHT
        }

        /// <summary>
        /// Heading cells get a light grey background unless a colour is given.
        /// </summary>
        private static readonly BaseColor HeadingBackground = new BaseColor(217, 217, 217);

        public static void AddHeading(PdfPTable table, string text, Style style = Style.Bold, int colspan = 1, HorizontalAlignment alignment = HorizontalAlignment.Left, BaseColor background = null, BaseColor foreground = null)
        {
            // Only headings offer a foreground colour; AddText passes null, which GetFont turns
            // into black.
            table.AddCell(CreateCell(text, GetFont(style, foreground), colspan, alignment, background ?? HeadingBackground, 0));
        }

        public static void AddText(PdfPTable table, string text, Style style = Style.Normal, int colspan = 1, HorizontalAlignment alignment = HorizontalAlignment.Left, BaseColor background = null, float minimumHeight = 0)
        {
            table.AddCell(CreateCell(text, GetFont(style, null), colspan, alignment, background, minimumHeight));
        }

        /// <summary>
        /// A date as MM/dd/yyyy, centred; no date gives an empty cell.
        /// </summary>
        public static void AddDate(PdfPTable table, DateTime? date, int colspan = 1)
        {
            AddText(table, DateTimeHelper.ToString(date, DateTimeHelper.DateStringType.Date), Style.Normal, colspan, HorizontalAlignment.Center);
        }

        public static void AddNumber(PdfPTable table, int number)
        {
            // The invariant culture keeps the text independent of the server's culture settings.
            AddText(table, number.ToString(CultureInfo.InvariantCulture), Style.Normal, 1, HorizontalAlignment.Center);
        }

        private static PdfPCell CreateCell(string text, Font font, int colspan, HorizontalAlignment alignment, BaseColor background, float minimumHeight)
        {
            // Null text becomes an empty phrase, so the cell is still added and the row layout
            // holds; contents are vertically centred with 3 points of padding, and a null
            // background leaves the cell unfilled.
            return new PdfPCell(new Phrase(text ?? string.Empty, font))
            {
                Colspan = colspan,
                HorizontalAlignment = (int)alignment,
                VerticalAlignment = Element.ALIGN_MIDDLE,
                BackgroundColor = background,
                MinimumHeight = minimumHeight,
                Padding = 3
            };
        }

        private static Font GetFont(Style style, BaseColor color)
        {
            color = color ?? BaseColor.Black;
            switch (style)
            {
                case Style.Regular:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL, color);
                case Style.Bold:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.BOLD, color);
                case Style.BoldItalic:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 14, Font.BOLDITALIC, color);
                case Style.Label:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.ITALIC, color);
                case Style.SubTitle:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 12, Font.BOLD, color);
                case Style.Large:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 14, Font.BOLD, color);
                case Style.Medium:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 11, Font.BOLD, color);
                case Style.Small:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 10, Font.BOLD, color);
                default:
                    return FontFactory.GetFont(FontFactory.HELVETICA, 9, Font.NORMAL, color);
            }
        }
    }
}
