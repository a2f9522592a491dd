using System;
using System.Windows.Input;

namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Command that runs the given action; whether its button is enabled is bound separately.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        // Always executable, so the event is never raised.
        public event EventHandler CanExecuteChanged { add { } remove { } }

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
