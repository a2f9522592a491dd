/*
 * Shows a folder browser dialog rooted at My Computer with an optional start path and prompt, and
 * keeps the path the user confirmed so that SelectedFolder can be read after ShowDialog returns
 * true.
 */
using System;

using System.Windows;

using System.Windows.Controls;

using System.Windows.Forms;

namespace BrareTra.Common.WPF
{
    /// <summary>
    /// Shows a folder browser dialog and keeps the folder the user selected.
    /// </summary>
    internal class CommonSelectFolder : ISelectFolder
    {
        /// <summary>
        /// Only an OK result overwrites this, so a cancelled dialog keeps the earlier selection.
        /// </summary>
        private string _selectedFolder = "";

        public bool ShowDialog(string startPath = "", string description = "")
        {
            // The using block disposes the dialog on every return path.
            using (var aDialog = new FolderBrowserDialog())
            {
                aDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                aDialog.ShowNewFolderButton = true;

                aDialog.Description = description;

                aDialog.SelectedPath = startPath;

                // Any result other than OK returns false and leaves the stored folder unchanged.
                if (aDialog.ShowDialog() == DialogResult.OK)
                {
                    _selectedFolder = aDialog.SelectedPath;
                    return true;
                }
                return false;
            }
        }

        public string SelectedFolder
        {
            get { return _selectedFolder; }
        }

    }
}
