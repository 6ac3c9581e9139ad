using System.Windows.Controls;

namespace SellaVia.WPF.Controlls.PrintPreviewDialog
{
    /// <summary>
    /// One entry of the thumbnail list: the page number, from 1, and the page's thumbnail.
    /// </summary>
    internal class MiniPageViewModel
    {
        public MiniPageViewModel(int pageNumber, Image image)
        {
            PageNumber = pageNumber;
            Image = image;
        }

        public int PageNumber { get; private set; }

        public Image Image { get; private set; }
    }
}
