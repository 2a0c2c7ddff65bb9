/*
 * Draws a footer on each iTextSharp PDF page showing the print date, a "Page #n of N" label, the
 * program number and the project name. OnOpenDocument must run first because it creates the font,
 * the direct content and a 50x50 template. OnEndPage stamps that same template right after the
 * page label on every page. OnCloseDocument then writes the final page count into the template, so
 * every page shows the total once the document closes.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using iTextSharp.text.html;
using NPOI.HSSF.Util;
using NPOI.SS.Util;


namespace ContractManager.Services.Exporters
{
    public class SetFooter : PdfPageEventHelper
    {
        /// <summary>
        /// This is reset in OnOpenDocument, so all pages of one document share a single print time.
        /// </summary>
        private DateTime _printTime = DateTime.Now;
        private PdfContentByte _cb;
        /// <summary>
        /// One template is shared by all pages, so text written into it at close appears on every
        /// page.
        /// </summary>
        private PdfTemplate _template;
        private BaseFont _bf;

        public string ProgramName
        {
            get; set;
        }

        public string ProgramNumber
        {
            get; set;
        }

        public override void OnOpenDocument(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
        {
            try
            {
                _printTime = DateTime.Now;
                // The third argument false means Helvetica is not embedded; failures are caught
                // below and leave the fields unset.
                this._bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
                this._cb = writer.DirectContent;
                this._template = _cb.CreateTemplate(50, 50);
            }
            catch (DocumentException de)
            {
            }
            catch (System.IO.IOException ioe)
            {
            }
        }

        public override void OnEndPage(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Document document)
        {
            base.OnEndPage(writer, document);

            int pageNumber = writer.PageNumber;
            String pageLabel = "Page #" + pageNumber + " of ";
            iTextSharp.text.Rectangle pageSize = document.PageSize;

            // Widths are measured at 8pt, the same size the text is drawn at, so the positions
            // computed from them match the drawn text.
            float pageLabelWidth = this._bf.GetWidthPoint(pageLabel, 8);
            float programNameWidth = _bf.GetWidthPoint(ProgramName, 8);

            this._cb.BeginText();
            this._cb.SetFontAndSize(this._bf, 8);
            this._cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Print Date :" + string.Format("{0:D}", _printTime), pageSize.GetLeft(40), pageSize.GetBottom(40), 0);
            this._cb.EndText();

            // The page label starts 250pt in from the right edge, shifted by the width of
            // ProgramName. On a 595pt wide page that is 345 + programNameWidth.
            int xColumnPosition = 250;
            this._cb.BeginText();
            this._cb.SetFontAndSize(this._bf, 8);
            this._cb.SetTextMatrix(pageSize.GetRight(xColumnPosition) + programNameWidth, pageSize.GetBottom(40));
            this._cb.ShowText(pageLabel);

            this._cb.EndText();
            // The template's x is the label start plus the label width, so the total count lands
            // directly after "of ".
            this._cb.AddTemplate(this._template, (pageSize.GetRight(xColumnPosition) + pageLabelWidth + programNameWidth), pageSize.GetBottom(40));

            this._cb.BeginText();
            this._cb.SetFontAndSize(this._bf, 8);
            // This is the lower footer row, 20pt above the bottom edge; the date row sits at 40pt.
            this._cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "Program Number:" + ProgramNumber, pageSize.GetLeft(40), pageSize.GetBottom(20), 0);
            this._cb.EndText();

            this._cb.BeginText();
            this._cb.SetFontAndSize(this._bf, 8);
            // The text ends at a point 40pt in from the right edge.
            this._cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, "Project Name :" + ProgramName, pageSize.GetRight(40), pageSize.GetBottom(20), 0);
            this._cb.EndText();
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);
            this._template.BeginText();
            this._template.SetFontAndSize(this._bf, 8);
            // The count is drawn at the template's lower-left origin, which AddTemplate placed on
            // the label's baseline.
            this._template.SetTextMatrix(0, 0);
            // At close the writer already counts the next page, so the last page is one less.
            this._template.ShowText("" + (writer.PageNumber - 1));
            this._template.EndText();
        }
    }
}
