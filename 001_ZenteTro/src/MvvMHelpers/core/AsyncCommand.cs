using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvMHelpers.core
{
    /// <summary>
    /// Command that runs an asynchronous method; it can always execute.
    /// </summary>
    public class AsyncCommand : ICommand
    {
        private readonly Func<object, Task> _execute;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<Task> execute)
            : this(parameter => execute())
        {
        }

        public AsyncCommand(Func<object, Task> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await _execute(parameter);
        }
    }
}
