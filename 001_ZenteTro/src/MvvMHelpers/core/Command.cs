using System;
using System.Windows.Input;

namespace MvvMHelpers.core
{
    /// <summary>
    /// Command that runs an action; it can always execute.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action _execute;

        public event EventHandler CanExecuteChanged;

        public Command(Action execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
