/*
 * Command contract that takes a CultureInfo, exposes the current cultures, and raises Executed
 * with the new and old culture.
 */
using System.Globalization;
using System.Windows.Input;

namespace SellaVia.WPF.Controlls
{
    /// <summary>
    /// Declares a contract for a LanguageChangeCommand
    /// </summary>
    public interface ILanguageChangeCommand : ICommand
    {
        event LanguageChangeEventHandler Executed;
        bool CanExecute(CultureInfo parameter);
        void Execute(CultureInfo parameter);
        CultureInfo CurrentCulture { get; }
        CultureInfo CurrentUICulture { get; }
    }
}
