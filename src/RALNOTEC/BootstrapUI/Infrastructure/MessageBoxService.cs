using System;
using System.Windows;

namespace BrareTra.RALNOTEC.BootstrapUI.Infrastructure
{
    /// <summary>
    /// MessageBox service that provides dependency inversion for showing simple message dialog.
    /// </summary>
    internal class MessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// Null selects ownerless mode; only the Window constructor sets it.
        /// </summary>
        private Window _owner = null;
        
        /// <summary>
        /// Create MessageBoxService for main application window, showing independent message box.
        /// </summary>
        public MessageBoxService()
        {
        }

        /// <summary>
        /// Create MessageBoxService for window that will own modal message box.
        /// </summary>
        /// <param name="owner">Window to modal on</param>
        public MessageBoxService(Window owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Use show a message on the application (ownerless) or on window (owner).
        /// </summary>
        /// <remarks>See the <see cref="_owner" /> member variable.</remarks>
        /// <param name="message">Message to show</param>
        /// <param name="buttons">Buttons to show on the MessageBox</param>
        /// <returns>User selected choice</returns>
        public MessageBoxResult ShowMessage(string message, MessageBoxButton buttons = MessageBoxButton.OK)
        {
            // If _owner isn't null, show dialog can show modal message to indicate it is in need of action
            // Otherwise, show just an independently sitting message
            if (_owner != null)
            {
                // Use of the Dispatcher indicates that this thread can be blocked but the message it still needs to be
                // sent to another thread.
                MessageBoxResult result = MessageBoxResult.OK;
                // Dispatcher.Invoke runs the box on the owner's UI thread and blocks the calling
                // thread until the user answers, so result holds the choice by the time it is
                // returned.
                _owner.Dispatcher.Invoke(new Action(() =>
                {
                    // Passing the owner makes the box modal to that window.
                    result = MessageBox.Show(_owner, message, "BrareTra Infinite User Management", buttons, MessageBoxImage.Warning);
                }));
                return result;
            }
            // With no owner the box is shown ownerless, on the calling thread.
            return MessageBox.Show(message, "BrareTra Infinite User Management", buttons, MessageBoxImage.Warning);
        }
    }
}
