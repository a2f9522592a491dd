namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Asks the user for a folder.
    /// </summary>
    public interface ISelectFolder
    {
        /// <returns>True if the user chose a folder, which is then in <see cref="SelectedFolder"/>.</returns>
        bool ShowDialog(string startPath = "", string description = "");

        string SelectedFolder { get; }
    }
}
