/*
 * Callback that receives the newly set culture and the culture it replaced.
 */
using System.Globalization;
using System.Windows;

namespace SellaVia.WPF.Controlls
{
    public delegate void LanguageChangeEventHandler(object sender, CultureInfo newCulture, CultureInfo oldCulture);
}
