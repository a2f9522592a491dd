using System.Windows;

namespace BrareTra.RALNOTEC.BootstrapUI.Infrastructure
{
    /// <summary>
    /// Shows a simple message to the user and returns the button chosen.
    /// </summary>
    internal interface IMessageBoxService
    {
        MessageBoxResult ShowMessage(string message, MessageBoxButton buttons = MessageBoxButton.OK);
    }
}
