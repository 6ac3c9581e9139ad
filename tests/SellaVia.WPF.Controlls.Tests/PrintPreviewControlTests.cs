using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;
using PrintPreviewControl = SellaVia.WPF.Controlls.PrintPreviewDialog.PrintPreviewControl;
using Xunit;

namespace SellaVia.WPF.Controlls.Tests
{
    public class PrintPreviewControlTests
    {
        private int pages;

        /// <summary>
        /// A document that prints as many pages as the field pages holds when it prints.
        /// </summary>
        private PrintDocument CreateDocument()
        {
            PrintDocument document = new PrintDocument();
            int printed = 0;
            document.BeginPrint += (sender, e) => printed = 0;
            document.PrintPage += (sender, e) => e.HasMorePages = ++printed < pages;
            return document;
        }

        /// <summary>
        /// Gives the control the document and pumps messages until the document's EndPrint, where
        /// the preview dialog reads PageCount; returns PageCount as read there.
        /// </summary>
        private static int RenderAndReadPageCountAtEndPrint(PrintPreviewControl control, PrintDocument document)
        {
            int pageCountAtEndPrint = -1;
            document.EndPrint += (sender, e) => pageCountAtEndPrint = control.PageCount;
            control.Document = document;
            // Mono's Document setter does not invalidate the preview as the .NET Framework's does.
            control.InvalidatePreview();
            Stopwatch watch = Stopwatch.StartNew();
            while (pageCountAtEndPrint < 0 && watch.Elapsed < TimeSpan.FromSeconds(30))
                Application.DoEvents();
            return pageCountAtEndPrint;
        }

        [Fact]
        public void PageCountIsThePreviewsPageCountAtEndPrintAndKeptWhileDetached()
        {
            using (Form form = new Form())
            using (PrintPreviewControl control = new PrintPreviewControl { Dock = DockStyle.Fill })
            {
                form.Controls.Add(control);
                form.Show();
                pages = 3;
                PrintDocument document = CreateDocument();
                Assert.Equal(3, RenderAndReadPageCountAtEndPrint(control, document));

                // The dialog detaches the document around its thumbnail capture and a real print.
                control.Document = null;
                pages = 1;
                document.PrintController = new PreviewPrintController();
                document.Print();
                Assert.Equal(3, control.PageCount);

                pages = 5;
                Assert.Equal(5, RenderAndReadPageCountAtEndPrint(control, CreateDocument()));
            }
        }
    }
}
