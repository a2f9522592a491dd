using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Base class for all ViewModel classes in the application. 
    /// It provides support for property change notifications, data error info notification 
    /// and has methods that for automatic SetProperty and validation and refreshing GUI.
    /// </summary>
    public abstract class BaseViewModel : BaseChangeModel, INotifyDataErrorInfo, IViewModelWindowsEventHandler
    {
        // Validation by a Dictionary keyed by property name
        protected readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();
        // Combined list to be bound to the GUI elements, acts as collection proxy to _validationErrors;
        protected ObservableCollection<string> _observableErrors = new ObservableCollection<string>();
        // Accessor is meaningful to expose
        public ObservableCollection<string> CurrentErrors
        {
            get { return _observableErrors; }
        }

        /// <summary>
        /// Executed when the window is first shown or a modal message box is shown
        /// </summary>
        public virtual void HandleWindowLoaded()
        {
        }

        /// <summary>
        /// Executed when the window is shutting down to check if any current data needs resolution or in the background save state
        /// </summary>
        /// <returns>Whether the window can close and has handled the event.</returns>
        public virtual bool HandleWindowClosing()
        {
            return true;
        }

        /// <summary>
        /// Raised when a window should close to return something.
        /// </summary>
        public event System.EventHandler RequestClose;

        /// <summary>
        /// Raises the <see cref="RequestClose"/> event.
        /// </summary>
        protected void OnRequestClose()
        {
            RequestClose?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Whether the new value is valid is discarded.
        /// </summary>
        protected void SetValidateModelProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            bool changeValid;
            SetValidateModelProperty<T>(ref field, newValue, out changeValid, propertyName);
        }

        /// <summary>
        /// Sets and revalidates the value and notifies binding clients that they should update.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        /// <returns>A value indicating whether this property is now valid that can be used immediately.</returns>
        protected void SetValidateModelProperty<T>(ref T field, T newValue, out bool changeValid, [CallerMemberName] string propertyName = null)
        {
            changeValid = false;
            // An equal value skips revalidation and all events, and changeValid stays false.
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                // The old entry is removed first so that the Add below does not throw on a
                // duplicate key.
                if (_validationErrors.ContainsKey(propertyName))
                    _validationErrors.Remove(propertyName);
                // propertyName must name a public property of the runtime type, and only the
                // ValidationAttributes on that property are checked here.
                var errors = GetType().GetProperty(propertyName).GetCustomAttributes(true)
                    .OfType<ValidationAttribute>()
                    .Where(validationAttribute => !validationAttribute.IsValid(newValue))
                    .Select(validationAttribute => validationAttribute.FormatErrorMessage(string.Empty)).ToList();
                changeValid = errors.Count ==0;
                if (!changeValid)
                    _validationErrors.Add(propertyName, errors);
                UpdateObservableErrors();
                // The error list and ErrorsChanged are updated before PropertyChanged, which also
                // marks the model dirty.
                RaiseErrorsChanged(propertyName);
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Sets and revalidates the value and notifies binding clients that they should update.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        /// <returns>The given newValue.</returns>
        protected T SetValidateModelProperty<T>(T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            this.SetValidateModelProperty<T>(ref field, newValue, propertyName);
            return newValue;
        }

        /// <summary>
        /// Perform validation of the whole model and raise all errors changed events
        /// </summary>
        protected void ValidateModel()
        {
            // ClearErrors raises ErrorsChanged for every property that had errors, so bindings
            // drop stale messages before revalidation.
            ClearErrors();

            // Validation for annotation attributes
            ICollection<ValidationResult> rs = new List<ValidationResult>();
            ValidationContext context = new ValidationContext(this, null, null);
            // Passing true checks every validation attribute, not only Required.
            if (!Validator.TryValidateObject(this, context, rs, true))
            {
                foreach (ValidationResult r in rs)
                {
                    // Each result is filed under its first member name.
                    AddValidationError(r.MemberNames.ElementAt(0), r.ErrorMessage);
                }
            }
            // Runs after attribute validation, so custom errors are appended to the same
            // per-property lists.
            ValidatePropertiesCustom();

            RefreshErrors();
        }

        /// <summary>
        /// Perform updates for all error related watch items.
        /// </summary>
        protected void RefreshErrors()
        {
            // The flat CurrentErrors list is rebuilt before any ErrorsChanged event is raised.
            UpdateObservableErrors();
            // Raise error event for all items having errors
            foreach (string p in _validationErrors.Keys)
            {
                RaiseErrorsChanged(p);
            }
        }

        protected void AddValidationError(string property, string message)
        {
            if (_validationErrors.ContainsKey(property))
            {
                _validationErrors[property].Add(message);
            }
            else
            {
                _validationErrors.Add(property, new List<string>() { message });
            }
        }

        /// <summary>
        /// Perform validation of individual properties that need more extensive checking than by attributes
        /// </summary>
        protected virtual void ValidatePropertiesCustom()
        {
            // Call AddValidationError() to add custom errors
        }

        private void ClearErrors()
        {
            // The keys are copied before Clear so that events can still be raised for properties
            // that have just lost their errors.
            var properties = _validationErrors.Select(p => p.Key).ToList();
            _observableErrors.Clear();
            _validationErrors.Clear();
            // Raise error event for all item having errors
            foreach (string p in properties)
            {
                RaiseErrorsChanged(p);
            }
        }

        private void UpdateObservableErrors()
        {
            // Rebuilt from scratch each time; message order follows the dictionary's enumeration
            // order.
            _observableErrors.Clear();
            foreach (ICollection<string> ss in _validationErrors.Values)
            {
                foreach (string s in ss)
                {
                    _observableErrors.Add(s);
                }
            }
        }

        #region Implementation of INotifyDataErrorInfo

        public event System.EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // A null or empty name, or a property with no entry, returns null rather than an empty
            // list.
            if (string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName))
                return null;

            return _validationErrors[propertyName];
        }

        public bool HasErrors
        {
            // Counts properties that have an entry in the dictionary.
            get { return _validationErrors.Count > 0; }
        }

        #endregion
    }
}
