/*
 * Contract for an item that exposes an image source and text, with change notification.
 */
using System.ComponentModel;

namespace SellaVia.WPF.Controlls.Class
{
    public interface IImageTextProvider
    {
        event PropertyChangedEventHandler PropertyChanged;

        string ImageSource { get; set; }

        string Text { get; set; }
    }
}
