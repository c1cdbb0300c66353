/*
 * Base for property change notification. Derived view models store values through Set, which
 * raises PropertyChanged only when the value actually changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PelveNix.Mobile.Core.ViewModel
{
	public abstract class BaseViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Compares values with the type's default equality. On a change it stores the value,
		/// notifies using the caller's member name, runs changedAction if one is given, and returns
		/// true.
		/// </summary>
		protected bool Set<T>(
			ref T storage,
			T value,
			Action changedAction = null,
			[CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(storage, value))
				return false;

			storage = value;
			OnPropertyChanged(propertyName);
			if (changedAction != null)
				changedAction();
			return true;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Does nothing when there are no subscribers.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
