/*
 * An ICommand built from delegates. Execute forwards to the required execute handler and
 * CanExecute to the optional predicate. Invalidate raises CanExecuteChanged so that bound controls
 * ask CanExecute again.
 */
using System;
using System.Windows.Input;

namespace PelveNix.Mobile.Core.ViewModel
{
	public class SyrivioCommand : IInvalidateCommand, ICommand
	{
		private readonly Action<object> _executeHandler;
		private readonly Func<object, bool> _canExecuteHandler;

		public SyrivioCommand(Action<object> execute)
			: this(execute, null)
		{

		}

		public SyrivioCommand(Action<object> execute, Func<object, bool> canExecute)
		{
			if (execute == null)
				throw new ArgumentNullException("execute", "SyrivioCommand Execute-Handler cannot be NULL");

			_executeHandler = execute;
			_canExecuteHandler = canExecute;
		}

		/// <summary>
		/// With no predicate supplied, the command can always execute.
		/// </summary>
		public bool CanExecute(object parameter)
		{
			if (_canExecuteHandler == null)
				return true;

			return _canExecuteHandler(parameter);
		}

		public void Execute(object parameter)
		{
			_executeHandler(parameter);
		}

		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// CanExecuteChanged is raised only here, so callers must invoke this whenever the
		/// predicate's inputs change.
		/// </summary>
		public void Invalidate()
		{
			if (CanExecuteChanged != null)
				CanExecuteChanged(this, new EventArgs());
		}
	}
}
