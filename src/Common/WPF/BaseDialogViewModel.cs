namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Handling for modal dialog use of BaseViewModel
    /// </summary>
    public abstract class BaseDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Registers default values and execute initial read of persisted values.
        /// </summary>
        public virtual void Initialize() { }

        /// <summary>
        /// If true, windows that use this view model as its datacontext should treat the return from show modal dialog as "OK" or "true".
        /// </summary>
        public bool DialogSuccess { get; set; }
    }
}
