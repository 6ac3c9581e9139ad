/*
 * Shows 80 generated articles in a list view and, on the preview button, prints them through a
 * PrintDocument in the WPF print preview dialog. The pages share the nextRow field: BeginPrint
 * sets it to zero, each PrintPage call draws rows from there until the margin is full, and
 * HasMorePages stays true while rows remain.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows;
using SellaVia.WPF.Controlls.PrintPreviewDialog;

namespace SellaVia.WPF.Controlls.Example
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Index of the next list item to draw; it carries over from one page to the next.
        /// </summary>
        private int nextRow = 0;

        public MainWindow()
        {
            InitializeComponent();
            List<Article> articles = new List<Article>();
            for (int i = 1; i <= 80; i++)
                articles.Add(new Article { Number = i, Name = "Article " + (char)('A' + i * 7 % 26), Price = i * 37 % 100 + 0.95m });
            ArticlesListView.ItemsSource = articles;
        }

        private void PreviewButton_Click(object sender, RoutedEventArgs e)
        {
            PrintDocument document = new PrintDocument();
            // Resetting here makes each print run start again at the first row instead of past the
            // end.
            document.BeginPrint += (s, args) => nextRow = 0;
            document.PrintPage += this.Document_PrintPage;

            WPFPrintPreviewDialog dialog = new WPFPrintPreviewDialog();
            dialog.WindowTitle = "Articles";
            dialog.Document = document;
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Prints the rows in the order the list shows them, as many as fit on each page.
        /// </summary>
        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font font = new Font(System.Drawing.FontFamily.GenericSansSerif, 12))
            {
                float y = e.MarginBounds.Top;
                float lineHeight = font.GetHeight(e.Graphics);
                // A row is drawn only if its whole line height still fits above the bottom margin.
                while (nextRow < ArticlesListView.Items.Count && y + lineHeight <= e.MarginBounds.Bottom)
                {
                    Article article = (Article)ArticlesListView.Items[nextRow++];
                    e.Graphics.DrawString(article.Number.ToString(), font, Brushes.Black, e.MarginBounds.Left, y);
                    e.Graphics.DrawString(article.Name, font, Brushes.Black, e.MarginBounds.Left + 100, y);
                    e.Graphics.DrawString(article.Price.ToString("0.00"), font, Brushes.Black, e.MarginBounds.Left + 300, y);
                    y += lineHeight;
                }
            }
            e.HasMorePages = nextRow < ArticlesListView.Items.Count;
        }
    }
}
