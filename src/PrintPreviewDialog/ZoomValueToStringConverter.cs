/*
 * Converts between the zoom factor and the combo-box text: 1.5 becomes "150 %", and zero or
 * negative becomes the localized Auto label. ConvertBack strips "%" and divides by 100, so "75 %"
 * becomes 0.75. Empty or unparsable text, including Auto, returns -1, which the view model treats
 * as auto zoom.
 */
using System;
using System.Windows.Data;
using SellaVia.WPF.Controlls.Ressource;

namespace SellaVia.WPF.Controlls.PrintPreviewDialog
{
    [ValueConversion(typeof(double), typeof(string))]
    internal class ZoomValueToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((double)value > 0.0) return ((double)value).ToString("0 %");
            else return PrintpreviewResources.Auto;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string sValue = value as string;
            if (sValue.Length > 0)
            {
                sValue = sValue.Replace("%", "").Trim();
                double d;
                if (double.TryParse(sValue, out d))
                {
                    return d / 100;
                }
            }
            return -1;
        }
    }
}
