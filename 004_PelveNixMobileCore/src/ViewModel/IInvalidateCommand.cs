/*
 * Extends ICommand with a parameterless Invalidate method that every implementer must provide.
 */
using System.Windows.Input;

namespace PelveNix.Mobile.Core.ViewModel
{
    public interface IInvalidateCommand :ICommand
    {
        void Invalidate();
    }
}
