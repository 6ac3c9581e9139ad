namespace SellaVia.WPF.Controlls
{
    /// <summary>This Enum holds the values to describe the different SearchModes
    /// in the AutocompleteTextBox control.
    /// </summary>
    /// <example>Used in theAutocompleteTextBox control.</example>
    public enum SearchMode
    {
        /// <summary>This mode performs a <strong>case insensitive compare
        /// of the typed text with the filtered items</strong> and returns the first
        /// one that starts with the text.</summary>
        /// <example>If you type in "ar" the AutocompleteTextBox will suggest
        /// "Argentina", "Armenia" or "Aruba".</example>
        Instant,

        /// <summary>
        /// Declared after Instant, so this has underlying value 1; Instant, value 0, is a
        /// SearchMode's default.
        /// </summary>
        Delayed
    }
}
