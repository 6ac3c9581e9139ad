namespace SellaVia.WPF.Controlls
{
    /// <summary>This Enum describes the way a <see cref="SplitButton"/> will operate.</summary>
    public enum SplitButtonMode
    {
        /// <summary>Determines the the SplitButton behaves like a normal <see cref="Button"/> 
        /// that has a drop down menu attached which gets activated with a split column 
        /// to the right hand side of the button. This is the default value.</summary>
        Split,

        /// <summary>Forces that the SplitButton behaves like a <see cref="DropDownButton"/>.
        /// Just one column with a drop down will be shown.</summary>
        Dropdown,

        /// <summary>Forces that the SplitButton behaves like a simple <see cref="Button"/>.
        /// The drop down will not be shown.</summary>
        Button
    }
}
