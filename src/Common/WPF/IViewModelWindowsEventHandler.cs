namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Window events that BaseWindow routes to the view model in its DataContext.
    /// </summary>
    public interface IViewModelWindowsEventHandler
    {
        void HandleWindowLoaded();

        /// <returns>Whether the window may close.</returns>
        bool HandleWindowClosing();
    }
}
