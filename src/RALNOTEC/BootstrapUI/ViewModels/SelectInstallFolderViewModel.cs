/*
 * The page starts from the folder already held in the config and lets the user browse for another
 * unless the config marks it as an existing install folder. The chosen folder goes back into the
 * config only when Validate runs. Editing InstallFolder alone leaves InstallerConfig unchanged
 * until the page is validated.
 */
using System.Windows.Input;
using BrareTra.Common.WPF;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    /// <summary>
    /// Install folder page. The folder of an existing install cannot be browsed away from.
    /// </summary>
    class SelectInstallFolderViewModel : BaseWizardViewModel
    {
        string _installFolder;
        ISelectFolder _selectFolder;

        public SelectInstallFolderViewModel(InstallerConfig installConfig, ISelectFolder selectFolder, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            _selectFolder = selectFolder;
            InstallFolder = installConfig.InstallFolder;
            BrowseCommand = new RelayCommand(Browse);
            CanMoveNext = true;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.SelectInstallFolder;
            }
        }

        public string InstallFolder
        {
            get { return _installFolder; }

            set
            {
                ChangeNotifyProperty(ref _installFolder, value, true);
            }
        }

        public bool CanBrowse
        {
            get { return !_installConfig.ExistingInstallFolder; }
        }

        public ICommand BrowseCommand { get; private set; }

        /// <summary>
        /// Never fails; copying the folder into the shared config here is how a Next from this page
        /// updates InstallerConfig.InstallFolder.
        /// </summary>
        public override bool Validate()
        {
            _installConfig.InstallFolder = InstallFolder;

            return true;
        }

        private void Browse()
        {
            // The dialog opens at the current folder; on cancel the folder is kept, and with
            // CanBrowse false the dialog is never shown.
            if (CanBrowse && _selectFolder.ShowDialog(InstallFolder))
            {
                InstallFolder = _selectFolder.SelectedFolder;
            }
        }
    }
}
