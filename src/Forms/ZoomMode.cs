namespace SellaVia.WPF.Controlls.Forms
{

    /// <summary>
    /// Specifies options to use to initially display the content.
    /// </summary>
    public enum ZoomMode
    {

        /// <summary>
        /// Initially displays the content without changing zoom level.
        /// </summary>
        ActualSize,

        /// <summary>
        /// Initially displays the entire content.
        /// </summary>
        FullPage,

        /// <summary>
        /// Initially displays the content so that the content fits the width of the control.
        /// </summary>
        PageWidth,

        /// <summary>
        /// Initially displays two pages side-by-side.
        /// </summary>
        TwoPages,

        /// <summary>
        /// Initially displays the content with a custom zoom level.
        /// </summary>
        Custom
    }
}
