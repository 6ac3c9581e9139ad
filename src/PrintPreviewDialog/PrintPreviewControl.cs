using System.Drawing.Printing;

namespace SellaVia.WPF.Controlls.PrintPreviewDialog
{
    /// <summary>
    /// The Windows Forms print preview control with the number of pages in its preview. The pages
    /// are counted while the attached Document prints, so the count is already right when the
    /// Document raises EndPrint; prints made while the Document is detached leave it as it is.
    /// </summary>
    internal class PrintPreviewControl : System.Windows.Forms.PrintPreviewControl
    {
        private int pageCount = 0;

        public int PageCount
        {
            get { return pageCount; }
        }

        public new PrintDocument Document
        {
            get { return base.Document; }
            set
            {
                if (base.Document != null)
                {
                    base.Document.BeginPrint -= this.Document_BeginPrint;
                    base.Document.PrintPage -= this.Document_PrintPage;
                }
                if (value != null)
                {
                    value.BeginPrint += this.Document_BeginPrint;
                    value.PrintPage += this.Document_PrintPage;
                }
                base.Document = value;
            }
        }

        private void Document_BeginPrint(object sender, PrintEventArgs e)
        {
            pageCount = 0;
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            pageCount++;
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching drops the Document's references to this control.
            if (disposing) this.Document = null;
            base.Dispose(disposing);
        }
    }
}
