/*
 * Shows a PrintDocument in a WinForms PrintPreviewControl hosted in a WPF window, and drives it
 * from layout buttons, page keys, a zoom combo box, a draggable zoom label and a thumbnail list.
 * The XAML DataContext supplies the view model, which receives the control in the constructor and
 * carries most of the bound state. On the first completed EndPrint, CreateMiniPages prints the
 * document again through a PreviewPrintController, shrinks each captured page into a thumbnail for
 * the view model, and RefreshPageCount then publishes them. Window state, position and
 * thumbnail-panel visibility are kept in static fields and in Setting under "PrintPreView", so a
 * later dialog opens the same way. Closing unhooks EndPrint and disposes the view model and the
 * control.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Media.Animation;
using System.Diagnostics;

using WinForms = System.Windows.Forms;
using Interop = System.Windows.Interop;

namespace SellaVia.WPF.Controlls.PrintPreviewDialog
{
    /// <summary>
    /// WPFPrintPreviewDialog.xaml 的互動邏輯
    /// </summary>
    public partial class WPFPrintPreviewDialog : Window
    {
        private PrintPreviewControl printPreviewControl = new PrintPreviewControl();
        private PrintPreviewViewModel printPreviewViewModel = null;
        /// <summary>
        /// True while CreateMiniPages runs its own print. The EndPrint that this print raises
        /// reaches Document_EndPrint, which sees the flag and skips RefreshPageCount.
        /// </summary>
        private bool isPrintControllerPrinting = false;
        /// <summary>
        /// X position, in label pixels, of the previous mouse event on SizeLabel. Zoom drags are
        /// measured from it.
        /// </summary>
        private int mouseXStart = 0;

        // 紀錄最後視窗狀態
        private static WindowState windowState = WindowState.Maximized;
        /// <summary>
        /// Static, so these values outlive a single dialog within the process. Width and height are
        /// kept only here and are never written to Setting.
        /// </summary>
        private static Double height = 400;
        private static Double width = 500;
        /// <summary>
        /// -1 means no saved position. Window_Loaded then leaves the default placement.
        /// </summary>
        private static Double top = -1;
        private static Double left = -1;

        /// <summary>
        /// 小版面動畫效果設定
        /// </summary>
        private enum SlideState
        {
            /// <summary>
            /// In DoSlide, left is the collapsed panel (width 0) and right is the open panel (width
            /// 150).
            /// </summary>
            left, 
            right
        }

        /// <summary>
        /// Static, so panel visibility also carries over to the next dialog.
        /// </summary>
        private static SlideState slideState = SlideState.left;

        private delegate void CreateMiniPagesDelegate();
        /// <summary>
        /// Cleared inside CreateMiniPages, so thumbnails are built only for the first EndPrint of
        /// this dialog.
        /// </summary>
        private CreateMiniPagesDelegate createMiniPagesDelegate;


        #region Constructors

        public WPFPrintPreviewDialog()
        {
            InitializeComponent();

            WinForms.Integration.WindowsFormsHost windowsFormsHost = new WinForms.Integration.WindowsFormsHost();
            // The WinForms control is placed in the WPF grid through WindowsFormsHost.
            windowsFormsHost.Child = printPreviewControl;
            PreviewControlGrid.Children.Add(windowsFormsHost);


            printPreviewViewModel = this.DataContext as PrintPreviewViewModel;
            // The view model needs the control before any bound property returns real values.
            if (printPreviewViewModel != null) printPreviewViewModel.PrintPreviewControl = printPreviewControl;

            createMiniPagesDelegate = new CreateMiniPagesDelegate(this.CreateMiniPages);

            //MiniPage的顯示
            if (Setting.GetValue<bool>("PrintPreView", "MiniPages", true))
                slideState = SlideState.right;
            
            //上次W視窗大小狀態
            windowState = (WindowState)Enum.Parse(typeof(WindowState), Setting.GetValue<string>("PrintPreView", "WindowState", WindowState.Maximized.ToString()));
            //上次W視窗大小
            top = Setting.GetValue<double>("PrintPreView", "Top", top);
            // The panel flag, window state and position are restored from Setting. Width and
            // height come only from the static fields.
            left = Setting.GetValue<double>("PrintPreView", "Left", left);
            
        }

        #endregion
        #region Property
        public string WindowTitle
        {
            get { return printPreviewViewModel.Windows_Title; }
            set { printPreviewViewModel.Windows_Title = value; }
        }

        public PrintDocument Document
        {
            get
            {
                return this.printPreviewControl.Document;
            }
            set
            {
                // Moves the EndPrint subscription from the old document to the new one, so only
                // the displayed document can trigger thumbnails.
                if (this.printPreviewControl.Document != null)
                {
                    this.printPreviewControl.Document.EndPrint -= this.Document_EndPrint;
                }
                this.printPreviewControl.Document = value;

                if (value != null)
                {
                    this.printPreviewControl.Document.EndPrint += this.Document_EndPrint;
                }
            }
        }

        public double Zoom
        {
            get { return printPreviewViewModel.ZoomValue; }
            set { printPreviewViewModel.ZoomValue = value; }
        }

        #endregion
        #region Event Handling
        private void Document_EndPrint(object sender, PrintEventArgs e)
        {
            // A cancelled print closes the window. BeginInvoke defers Close until after the print
            // event returns, and the delegate type is reused only because it matches a void method
            // with no parameters.
            if (!e.Cancel)
            {
                if (createMiniPagesDelegate != null)
                {
                    createMiniPagesDelegate();
                }
                // Skipped while CreateMiniPages prints. The real refresh follows once its images
                // exist.
                if (printPreviewViewModel != null && !isPrintControllerPrinting) printPreviewViewModel.RefreshPageCount();
                // Focus is returned to the window after the preview work finishes.
                this.Dispatcher.BeginInvoke(new Action(() => this.Focus()));
            }
            else
            {
                this.Dispatcher.BeginInvoke(new CreateMiniPagesDelegate(this.Close));
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.PageDown:
                    // Page keys act only when a single row of pages is shown. With two rows, they
                    // are left unhandled.
                    if (printPreviewControl.StartPage + 1 < printPreviewControl.PageCount && printPreviewControl.Rows <= 1)
                    {
                        printPreviewControl.StartPage++;
                        e.Handled = true;
                    }
                    break;
                case Key.PageUp:
                    if (printPreviewControl.StartPage > 0 && printPreviewControl.Rows <= 1)
                    {
                        printPreviewControl.StartPage--;
                        e.Handled = true;
                    }
                    break;
                case Key.Home:
                    if (printPreviewControl.PageCount > 0 && printPreviewControl.Rows <= 1)
                    {
                        printPreviewControl.StartPage = 0;
                        e.Handled = true;
                    }
                    break;
                case Key.End:
                    if (printPreviewControl.PageCount > 0 && printPreviewControl.Rows <= 1)
                    {
                        printPreviewControl.StartPage = printPreviewControl.PageCount - 1;
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A panel saved as open is first flipped to left, so DoSlide(0) toggles it back to
            // right and opens it at once with no animation.
            if (slideState == SlideState.right)
            {
                slideState = SlideState.left;
                DoSlide(0);
            }
            this.WindowState = windowState;

            this.Width = width;
            this.Height = height;

            // The position is restored only when both coordinates are non-negative, which rules
            // out the -1 defaults.
            if (top >= 0 && left >= 0)
            {
                this.Top = top;
                this.Left = left;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Maximized keeps the earlier normal size. Normal records size and position, with each
            // side at least 50. Minimized is saved as Normal.
            switch (this.WindowState)
            {
                case WindowState.Maximized:
                    windowState = this.WindowState;
                    break;

                case WindowState.Normal:
                    windowState = this.WindowState;
                    width = Math.Max(50, this.Width);
                    height = Math.Max(50, this.Height);
                    top = this.Top;
                    left = this.Left;
                    break;

                default:
                    windowState = WindowState.Normal;
                    break;
            }
            
            // Only the panel flag, window state and position reach Setting.
            Setting.SetValue("PrintPreView", "MiniPages", (slideState == SlideState.right).ToString());
            Setting.SetValue("PrintPreView", "WindowState", windowState.ToString());
            Setting.SetValue("PrintPreView", "Top", top.ToString());
            Setting.SetValue("PrintPreView", "Left", left.ToString());

            // EndPrint is unhooked before the control and document are torn down, so later prints
            // of the document do not call back into a closed window.
            if (printPreviewControl.Document != null) this.printPreviewControl.Document.EndPrint -= this.Document_EndPrint;
            printPreviewViewModel.Dispose();
            printPreviewControl.Dispose();
        }

        private void OnePageButton_Click(object sender, RoutedEventArgs e)
        {
            int rows = 1;
            int columns = 1;
            // One handler serves every layout button and picks the grid by button Name. An unknown
            // name leaves 1 by 1.
            switch (((Button)sender).Name)
            {
                case "OnePageButton": break;
                case "TwoPagesButton":
                    columns = 2;
                    break;
                case "ThreePagesButton": columns = 3; break;
                case "FourPagesButton": rows = 2; columns = 2; break;
                case "SixPagesButton": rows = 2; columns = 3; break;
            }
            printPreviewControl.Rows = rows;
            printPreviewControl.Columns = columns;
            // Layout changes use auto zoom. Because the control changes without raising
            // PropertyChanged, the combo text is refreshed by hand.
            printPreviewControl.AutoZoom = true;
            this.refreshZoomValueText();
        }

        private void refreshZoomValueText()
        {
            // UpdateTarget re-reads ZoomValue through the converter into the combo box text.
            BindingExpression be = ZoomValueComboBox.GetBindingExpression(ComboBox.TextProperty);
            be.UpdateTarget();
        }

        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            this.Print();
        }

        private void MiniPageButton_Click(object sender, RoutedEventArgs e)
        {
            DoSlide();
        }

        private void MiniPagesSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            MiniPageListBox.Width = Math.Max(0, MiniPageListBox.Width + e.HorizontalChange);
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Only Tab and digit keys get through. Letters, symbols and Backspace are
                // swallowed.
                case Key.Tab:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.D0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                case Key.NumPad0: break;
                default: e.Handled = true; break;
            }
        }

        private void ZoomValueComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // When the inner TextBox loses focus, the typed text is replaced by the formatted
            // current zoom.
            if (e.OriginalSource is TextBox)
            {
                this.refreshZoomValueText();
            }
        }
        #endregion
        #region Printing
        private void Print()
        {
            if (printPreviewControl.Document == null) return;
            WinForms.PrintDialog printDialog = new WinForms.PrintDialog();
            printDialog.Document = printPreviewControl.Document;
            // The range runs from 1 to PageCount. Choosing a subset is offered only when there is
            // more than one page.
            printDialog.PrinterSettings.MinimumPage = 1;
            printDialog.PrinterSettings.MaximumPage = printPreviewControl.PageCount;
            printDialog.PrinterSettings.FromPage = printDialog.PrinterSettings.MinimumPage;
            printDialog.PrinterSettings.ToPage = printDialog.PrinterSettings.MaximumPage;
            if (printDialog.PrinterSettings.MaximumPage > printDialog.PrinterSettings.MinimumPage) printDialog.AllowSomePages = true;
            if (printDialog.ShowDialog() == WinForms.DialogResult.OK)
            {
                PrintDocument printDocument = printPreviewControl.Document;
                // The document is detached from the control during the real print. It is
                // reattached afterwards, even when Print throws and the message box shows the
                // error.
                printPreviewControl.Document = null;
                try
                {
                    printDocument.Print();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Exception", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                printPreviewControl.Document = printDocument;

                // Resets the range so a subset chosen in this dialog does not stay on the
                // document.
                printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
            }
        }
        #endregion
        #region Animation        
        private void DoSlide()
        {
            this.DoSlide(0.1);
        }
        
        /// <summary>
        /// The span is in seconds; 0.1 gives 100 ms. The list width moves between 0 and 150. The
        /// final width is set as the local value, which shows once the animation stops, so the
        /// splitter can still change it.
        /// </summary>
        private void DoSlide(double span)
        {
            double from = 0;
            double to = 150;
            // Opening animates 0 to 150 and closing animates 150 to 0. The state flips before the
            // direction is chosen.
            if (slideState == SlideState.left)
            {
                slideState = SlideState.right;
            }
            else
            {
                slideState = SlideState.left;
                from = 150;
                to = 0;
            }
            DoubleAnimation da = new DoubleAnimation();
            // A span of 0 gives a zero-length animation, which is how Window_Loaded opens the
            // panel at once.
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, (int)(span * 1000)));
            da.From = from;
            da.To = to;
            da.FillBehavior = FillBehavior.Stop;
            MiniPageListBox.Width = to;

            if (slideState == SlideState.left)
            {
                MiniPageHeader.Visibility = System.Windows.Visibility.Collapsed;
                MiniPageButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                MiniPageButton.Visibility = System.Windows.Visibility.Collapsed;
                MiniPageHeader.Visibility = System.Windows.Visibility.Visible;
            }
            MiniPageListBox.BeginAnimation(ListBox.WidthProperty, da);
        }
        #endregion
        
        private void CreateMiniPages()
        {
            // Cleared first, so nested or later EndPrint calls do not rebuild the thumbnails.
            createMiniPagesDelegate = null;
            if (printPreviewControl.Document != null && !isPrintControllerPrinting)
            {
                isPrintControllerPrinting = true;
                //設定docment
                PrintDocument doc = printPreviewControl.Document;
                
                // Old thumbnails are dropped before the new capture.
                printPreviewViewModel.MiniPageImages.Clear();

                // The document's own controller is saved, swapped for a PreviewPrintController to
                // capture page images, and restored after the print.
                PrintController pc = printPreviewControl.Document.PrintController;
                PreviewPrintController ppc = new PreviewPrintController();
                doc.PrintController = ppc;
                printPreviewControl.Document = null;

                doc.Print();

                printPreviewControl.Document = doc;
                doc.PrintController = pc;
                //圖示化預覽
                PreviewPageInfo[] ppi = ppc.GetPreviewPageInfo();
                // Each captured page becomes one thumbnail, in page order, and its source image is
                // disposed once drawn.
                for (int i = 0; i <= ppi.GetUpperBound(0); i++)
                {
                    printPreviewViewModel.MiniPageImages.Add(GetMiniPageImage(ppi[i].Image, ppi[i].PhysicalSize));
                    ppi[i].Image.Dispose();
                }
                isPrintControllerPrinting = false;
            }
        }

        private System.Windows.Controls.Image GetMiniPageImage(System.Drawing.Image img, System.Drawing.Size size)
        {
            double maxHeight = 80;
            double maxWidth = 80;

            // Fits the page inside 80 by 80 while keeping its aspect ratio. A page of 400 by 800
            // gives f 0.1, so h is 80 and w is 40.
            double f = Math.Min(maxWidth / size.Width, maxHeight / size.Height);
            int h = (int)(size.Height * f);
            int w = (int)(size.Width * f);
            Bitmap bitmap = new Bitmap(w, h);

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            g.DrawImage(img, new System.Drawing.Rectangle(0, 0, w, h));
            g.Dispose();

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            // None shows the thumbnail at its pixel size.
            image.Stretch = Stretch.None;
            // The thumbnail goes through a GDI handle into a WPF BitmapSource. The Bitmap is
            // disposed once the handle exists.
            IntPtr hBitmap = bitmap.GetHbitmap();
            bitmap.Dispose();
            image.Source = Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            // The BitmapSource holds a copy of the pixels, so the GDI bitmap is deleted here.
            DeleteObject(hBitmap);
            return image;
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        #region MiniPageの滑鼠

        private void MiniPageListBox_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ListBox lb = sender as ListBox;
            // Wheel down moves to the next page and wheel up to the previous one. The view model
            // ignores steps past either end.
            if (lb.Items.Count == 0) return;
            if (e.Delta < 0)
                printPreviewViewModel.CurrentPage++;
            else
                printPreviewViewModel.CurrentPage--;
        }
        #endregion

        #region SizeLabel Mouse
        private void SizeLabel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                try
                {
                    // Each pixel of drag changes zoom by 0.01, and the result is clamped between
                    // 0.01 and 5. Starting at 1.0, a 20-pixel drag right gives 1.2 and the text
                    // "120 %".
                    int mouseXPosition = (int)e.GetPosition(this.SizeLabel).X;
                    double value = printPreviewControl.Zoom;
                    int movePixel = mouseXPosition - mouseXStart;

                    if (movePixel < 0)
                    {
                        value = Math.Max(0.01, value + movePixel / 100f);
                    }
                    else
                    {
                        value = Math.Min(5, value + movePixel / 100f);
                    }
                    this.ZoomValueComboBox.Text = value.ToString("0 %");
                    this.refreshZoomValueText();
                    // The baseline moves on every event, so each step counts only the movement
                    // since the last one.
                    mouseXStart = mouseXPosition;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(string.Format("{0}: {1}", "WPFPrintPreviewDialog.SizeLabel_MouseMove", ex.Message));
                }
            }
        }

        private void SizeLabel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mouseXStart = (int)e.GetPosition(this.SizeLabel).X;
            // Capturing keeps moves arriving while the pointer is outside the label. MouseUp
            // releases the capture.
            this.SizeLabel.CaptureMouse();
        }

        private void SizeLabel_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.SizeLabel.ReleaseMouseCapture();
        }
        #endregion
    }
}
