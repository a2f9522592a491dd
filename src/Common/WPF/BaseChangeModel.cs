using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Base class for all models that need change notification
    /// </summary>
    public abstract class BaseChangeModel : INotifyPropertyChanged
    {
        protected bool _isDirty;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Determine if the Change Tracking says that this object has been changed and not committed
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
        }

        /// <summary>
        /// Mark this object as having been commited to the datastore
        /// </summary>
        public void ClearDirty()
        {
            if (_isDirty)
            {
                _isDirty = false;
                // Passes false so that clearing the flag does not set it again through
                // OnPropertyChanged.
                OnPropertyChanged("IsDirty", false);
            }
        }

        public void NotifyProperty(string propertyName)
        {
            // Never marks the model dirty; use it to refresh bindings, for example for computed
            // properties, without counting as an edit.
            OnPropertyChanged(propertyName, false);
        }

        /// <summary>
        /// Sets the given field to the given value and notifies listeners.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="newValue"></param>
        /// <param name="markDirty"></param>
        /// <param name="propertyName"></param>
        /// <returns>True if the value was changed, false otherwise.</returns>
        protected bool ChangeNotifyProperty<T>(ref T field, T newValue, bool markDirty = true, [CallerMemberName] string propertyName = null)
        {
            var changed = false;
            // An equal value raises no event and leaves IsDirty untouched.
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                changed = true;
                // Ref. variable must be set before any notifications are sent
                field = newValue;
                OnPropertyChanged(propertyName, markDirty);
            }
            return changed;
        }

        /// <summary>
        /// Sets the given field to the given value and notifies listeners.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        /// <returns>The given newValue.</returns>
        protected T ChangeNotifyProperty<T>(T field, T newValue, bool markDirty = true, [CallerMemberName] string propertyName = null)
        {
            // field is a by-value copy here, so the ref overload's assignment does not reach the
            // caller's storage; the caller must store the returned value.
            ChangeNotifyProperty<T>(ref field, newValue, markDirty, propertyName);
            return newValue;
        }

        protected void OnPropertyChanged(string propertyName, bool markDirty = true)
        {
            bool isDirtyChanged = false;
            // IsDirty only goes from false to true here; once set it stays set until ClearDirty.
            if (!_isDirty && markDirty)
            {
                _isDirty = true;
                isDirtyChanged = true;
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
                // The property's own event is raised before the IsDirty event. With no subscribers
                // neither is raised, but the flag still changes.
                if (isDirtyChanged)
                {
                    handler(this, new PropertyChangedEventArgs("IsDirty"));
                }
            }
        }

        protected BaseChangeModel() { }
    }
}
