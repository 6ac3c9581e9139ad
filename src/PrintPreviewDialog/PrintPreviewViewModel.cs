/*
 * Wraps a WinForms PrintPreviewControl so WPF bindings can read and set page position and zoom,
 * and supplies localized labels and tooltips. Setting PrintPreviewControl moves the
 * StartPageChanged subscription to the new control. After that, each page change re-announces
 * CurrentPage and its description. Thumbnails are supplied from outside: the caller fills
 * MiniPageImages and then calls RefreshPageCount, which pairs the images with one-based page
 * numbers in MiniPages. Dispose drops the subscription that is still in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using SellaVia.WPF.Controlls.Ressource;

namespace SellaVia.WPF.Controlls.PrintPreviewDialog
{
    internal class PrintPreviewViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private PrintPreviewControl printPreviewControl = null;
        private ObservableCollection<MiniPageViewModel> miniPages = new ObservableCollection<MiniPageViewModel>();
        /// <summary>
        /// Filled by the dialog. RefreshPageCount reads it by index, so image i-1 must belong to
        /// page i.
        /// </summary>
        private List<Image> miniPageImages = new List<Image>();
        private string windows_Title = string.Empty;

        public List<Image> MiniPageImages
        {
            get { return miniPageImages; }
        }

        public ObservableCollection<MiniPageViewModel> MiniPages
        {
            get { return miniPages; }
        }

        public PrintPreviewControl PrintPreviewControl
        {
            get
            {
                return printPreviewControl;

            }
            set
            {
                if (printPreviewControl != null) printPreviewControl.StartPageChanged -= printPreviewControl_StartPageChanged;
                printPreviewControl = value;
                if (value != null) printPreviewControl.StartPageChanged += printPreviewControl_StartPageChanged;
                // Zoom is announced after a swap because ZoomValue is read from whichever control
                // is now attached.
                firePropertyChanged("ZoomValue");
            }
        }

        public string Windows_Title
        {
            get
            {
                // An empty title falls back to the localized default.
                if (windows_Title.Length > 0) return windows_Title;
                else return PrintpreviewResources.Printpreview;
            }
            set
            {
                windows_Title = value;
                firePropertyChanged("Windows_Title");
            }
        }

        public string MiniPages_Title { get { return PrintpreviewResources.Pages; } }

        public string Print_ToolTip { get { return PrintpreviewResources.Print; } }
        public string OnePage_ToolTip { get { return PrintpreviewResources.FullPage; } }
        public string TwoPages_ToolTip { get { return PrintpreviewResources.TwoPages; } }
        public string ThreePages_ToolTip { get { return PrintpreviewResources.ThreePages; } }
        public string FourPages_ToolTip { get { return PrintpreviewResources.FourPages; } }
        public string SixPages_ToolTip { get { return PrintpreviewResources.SixPages; } }
        public string Zoom_Description { get { return PrintpreviewResources.Zoom; } }
        public string Auto_Description { get { return PrintpreviewResources.Auto; } }
        public string Close_Description { get { return PrintpreviewResources.Close; } }

        public int CurrentPage
        {
            get
            {
                // Returns -1 when there is no control or no pages. Otherwise the value is the
                // control's zero-based StartPage.
                if (printPreviewControl != null && printPreviewControl.PageCount > 0)
                    return printPreviewControl.StartPage;
                else
                    return -1;
            }
            set
            {
                // Out-of-range values are ignored, so stepping past either end does nothing. With
                // PageCount 3, setting 3 or -1 is dropped and setting 2 shows the last page.
                if (printPreviewControl != null && printPreviewControl.PageCount > 0 && value > -1 && value < printPreviewControl.PageCount)
                    printPreviewControl.StartPage = value;
            }
        }

        public double ZoomValue
        {
            get
            {
                if (printPreviewControl != null)
                {
                    // -1 marks auto zoom. The converter shows this value as the Auto label.
                    if (printPreviewControl.AutoZoom) return -1;
                    else return printPreviewControl.Zoom;
                }
                else return -1;
            }
            set
            {
                if (printPreviewControl != null)
                {
                    // Zero or negative values, including the -1 that ConvertBack returns for
                    // unparsable text, switch the control to auto zoom instead of setting a
                    // factor.
                    if (value <= 0.0) printPreviewControl.AutoZoom = true;
                    else printPreviewControl.Zoom = value;
                    firePropertyChanged("ZoomValue");
                }
            }
        }

        public string CurrentPage_Description
        {
            get
            {
                // StartPage is zero-based and is shown one-based. For example, StartPage 0 of 5
                // pages fills the resource format with 1 and 5.
                if (printPreviewControl != null)
                    return string.Format(PrintpreviewResources.Page01, printPreviewControl.StartPage + 1, printPreviewControl.PageCount);
                else
                    return string.Empty;
            }
        }
        #region Methods
        protected void firePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void printPreviewControl_StartPageChanged(object sender, EventArgs e)
        {
            firePropertyChanged("CurrentPage_Description");
            firePropertyChanged("CurrentPage");
        }

        public void RefreshPageCount()
        {
            miniPages.Clear();
            if (printPreviewControl != null)
            {
                // Stops at the smaller of PageCount and the image count. With 5 pages and 3
                // images, entries 1 to 3 are built.
                for (int i = 1; i <= printPreviewControl.PageCount; i++)
                {
                    if (i - 1 < miniPageImages.Count)
                        miniPages.Add(new MiniPageViewModel(i, miniPageImages[i - 1]));
                    else
                        break;
                }
            }
            // Raised even without a control, so bound views re-read the -1 and empty values.
            firePropertyChanged("CurrentPage_Description");
            firePropertyChanged("CurrentPage");
        }

        public void Dispose()
        {
            if (printPreviewControl != null)
                printPreviewControl.StartPageChanged -= printPreviewControl_StartPageChanged;
        }

        #endregion
    }
}
