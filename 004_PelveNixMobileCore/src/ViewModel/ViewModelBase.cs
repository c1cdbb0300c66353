/*
 * Extends the notifying base with a title, busy and loading flags, a list of registered commands,
 * and dialog helpers. The dialog helpers resolve a dialog service from the MvvmLight default
 * container. Commands created through RegisterCommand are added to Commands, so a later
 * InvalidateCommands call refreshes each of them and then raises CommandsInvalidated. The generic
 * subclass wraps a model object and raises a change notification for every runtime property
 * whenever the model is replaced, so bound views refresh.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Reflection;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;

namespace PelveNix.Mobile.Core.ViewModel
{
	public abstract class ViewModelBase : BaseViewModel
	{
		private string _title;
		private bool _isBusy;
		private string _isBusyText;
		private bool _isLoading;

		/// <summary>
		/// Created on first access, so Commands never returns null.
		/// </summary>
		private List<ICommand> _commands;
		public List<ICommand> Commands
		{
			get
			{
				if (_commands == null)
					_commands = new List<ICommand>();

				return _commands;
			}
		}

		public string Title
		{
			get { return _title; }
			set
			{
				if (_title != value)
				{
					_title = value;
					OnPropertyChanged("Title");
				}
			}
		}

		public bool IsBusy {
			get {
				return _isBusy;
			}
			set {
				if (_isBusy != value) {
					_isBusy = value;
					OnPropertyChanged("IsBusy");
				}
			}
		}

		public string IsBusyText {
			get {
				return _isBusyText;
			}
			set {
				if (_isBusyText != value) {
					_isBusyText = value;
					OnPropertyChanged("IsBusyText");
				}
			}
		}

		public bool IsLoading {

			get {

				return _isLoading; 

			}

			set {

				if (_isLoading != value) {

					_isLoading = value;

					OnPropertyChanged ("IsLoading");

				}

			}

		}

		public event CommandsInvalidatedEventHandler CommandsInvalidated;

		/// <summary>
		/// Raises CommandsInvalidated with empty event args, and does nothing when there are no
		/// subscribers.
		/// </summary>
		protected void OnCommandsInvalidated()
		{
			if (CommandsInvalidated != null)
				CommandsInvalidated(this, new EventArgs());
		}

		/// <summary>
		/// Only commands that implement IInvalidateCommand are refreshed; other entries in the list
		/// are skipped. The aggregate event is raised once, after the loop.
		/// </summary>
		public virtual void InvalidateCommands()
		{
			foreach (var command in Commands)
			{
				var inCommand = command as IInvalidateCommand;
				if (inCommand != null)
					inCommand.Invalidate();
			}
			OnCommandsInvalidated();
		}

		#region [ Dialog Service ]

		/// <summary>
		/// Returns null when no dialog service is registered, in which case the helpers below show
		/// nothing.
		/// </summary>
		protected IDialogService GetDialogService()
		{
			if (SimpleIoc.Default.IsRegistered<IDialogService>())
				return SimpleIoc.Default.GetInstance<IDialogService>();
			else
				return null;
		}

		protected void ShowInfoDialog(string message, string title)
		{
			var dlg = GetDialogService();
			if (dlg != null)
				dlg.ShowMessageBox(message, title);
		}

		public void ShowErrorDialog(string message, string title, Action afterHideCallback = null)
		{
			var dlg = GetDialogService();
			// The button caption is fixed to "Ok".
			if (dlg != null)
				dlg.ShowError(message, title, "Ok", afterHideCallback);
		}

		protected void ShowDecisionDialog(string message, string title, string ok, string abort, Action<bool> afterHideCallback)
		{
			var dlg = GetDialogService();
			if (dlg != null)
				dlg.ShowMessage(message, title, ok, abort, afterHideCallback);
		}

		#endregion

		/// <summary>
		/// Adding the command to Commands lets InvalidateCommands reach it later.
		/// </summary>
		protected ICommand RegisterCommand(Action<object> execute, Func<object, bool> canExecute)
		{
			var cmd = new SyrivioCommand(execute, canExecute);
			Commands.Add(cmd);
			return cmd;
		}

		#region Set

		/// <summary>
		/// Works like the base Set but without a change callback. A two-argument call from a
		/// subclass resolves to this overload, because C# prefers applicable methods of the more
		/// derived class; passing an Action as the third argument reaches the base version.
		/// </summary>
		protected bool Set<T>(
			ref T storage,
			T value,
			[System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(storage, value))
				return false;

			storage = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		#endregion


		#region Set
		/// <summary>
		/// Behaves the same as Set above, under a different name.
		/// </summary>
		protected bool SetProperty<T>(ref T storage, T value,
			[System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(storage, value))
				return false;

			storage = value;
			OnPropertyChanged(propertyName);
			return true;
		}
		#endregion
	}

	#region ViewModelBase<TModel> 

	public abstract class ViewModelBase<TModel> : ViewModelBase
		where TModel : class
	{
		private TModel _model;

		public TModel Model
		{
			get { return _model; }
			// Replacing the model, even with the same instance, raises PropertyChanged for every
			// runtime property of the concrete view model type, not only for Model.
			protected set
			{
				_model = value;

				foreach (var property in GetType().GetRuntimeProperties())
					OnPropertyChanged(property.Name);
			}
		}

		/// <summary>
		/// Creates the model with Activator.CreateInstance, which requires TModel to have a public
		/// parameterless constructor.
		/// </summary>
		protected ViewModelBase()
			: this(Activator.CreateInstance<TModel>())
		{
		}

		protected ViewModelBase(TModel model)
		{
			// Assigning through the setter raises the notifications during construction, before
			// any handler can be attached, so they reach no one.
			Model = model;
		}
	}
	#endregion
}
