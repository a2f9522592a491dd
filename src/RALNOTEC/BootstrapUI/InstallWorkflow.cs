/*
 * Drives the installer wizard: one view model per step is built up front, the starting page is
 * chosen from whether a previous configuration exists, whether ports clash or whether a reboot is
 * being resumed, and MoveNext and MovePrevious then switch between pages. MoveNext works out the
 * next step from the current step and the Ask checks on the shared InstallerConfig. MovePrevious
 * follows the PreviousStep each page records when it is entered going forward. Every page gets the
 * same InstallerConfig instance, so values entered on one page are seen by later pages and by the
 * progress page.
 */
using System;
using System.Collections.Generic;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using BrareTra.Common.WPF;

namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// Handles knowing the installation workflow.
    /// </summary>
    class InstallWorkflow : BaseChangeModel
    {
        private BootstrapperApplication _bootstrap;
        /// <summary>
        /// Each page is created once in InitializePages and reused, so a page keeps its state when
        /// the user goes back and forth.
        /// </summary>
        private Dictionary<InstallWorkflowStep, BaseWizardViewModel> _pages;
        private BaseWizardViewModel _currentPage;
        private InstallerConfig _installConfig;
        private InstallWorkflowType _workflowType;
        private IMessageBoxService _messageBoxService;

        #region Constructor

        public InstallWorkflow(InstallerConfig installConfig, BootstrapperApplication bootstrap, IMessageBoxService messageBoxService)
        {
            _installConfig = installConfig;
            _bootstrap = bootstrap;
            _messageBoxService = messageBoxService;

            // PreviousConfig is set by the bootstrapper only when WixBundleInstalled is 1, so an
            // installed bundle makes this a Modify workflow.
            if (_installConfig.PreviousConfig != null)
            {
                Type = InstallWorkflowType.Modify;
            }
            else
            {
                Type = InstallWorkflowType.Install;
            }

            InitializePages();

            //
            // If we're modifying and they need to specify HTTP/SSL ports due to a clash in configuration later on.
            //
            if (_installConfig.PreviousConfig != null)
            {
                // AskForHttpPorts can change the shared ports to 6320/6321 as a side effect before
                // any page is shown. For example, if 80 is taken and the ports were 80/443, they
                // become 6320/6321, and if those are free the summary page is shown directly.
                if (_installConfig.AskForHttpPorts())
                {
                    CurrentPage = _pages[InstallWorkflowStep.SetHTTPPorts];
                }
                else
                {
                    CurrentPage = _pages[InstallWorkflowStep.ModifyInstallSummary];
                }
            }
            else 
            {
                //
                // Reboot has just occurred, so jump to the install progress page so they can see the continuing progress.
                //
                if (installConfig.RebootResume == false)
                {
                    // RebootResume is set to true only by InstallerConfig.RestoreOptions when
                    // stored options were found.
                    CurrentPage = _pages[InstallWorkflowStep.LicenseAgreement];
                }
                else
                {
                    CurrentPage = _pages[InstallWorkflowStep.InstallProgress];
                }
            }

            // The first page is refreshed here just as each later page is refreshed after a
            // switch.
            CurrentPage.Refresh();
        }

        #endregion

        #region Properties

        /// <summary>
        /// What type of infinite installation are we running right now?
        /// </summary>
        public InstallWorkflowType Type
        {
            get { return _workflowType; }
            set { _workflowType = value; }
        }

        public BaseWizardViewModel CurrentPage
        {
            get { return _currentPage; }
            // Page switches go through ChangeNotifyProperty so the view bound to CurrentPage can
            // follow them.
            private set { ChangeNotifyProperty(ref _currentPage, value, true, "CurrentPage"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Move the the next page, if possible.
        /// </summary>
        /// <returns>Returns true if we moved to the next page, otherwise false.</returns>
        public bool MoveNext()
        {
            bool returnFlag = false;

            // Validate runs only when CanMoveNext is true, because of the short-circuit.
            if (CurrentPage.CanMoveNext && CurrentPage.Validate())
            {
                InstallWorkflowStep nextStep = CurrentPage.Step;
                // endStep is the summary page that the branches below lead to before
                // InstallProgress, chosen by the workflow type.
                InstallWorkflowStep endStep = (Type == InstallWorkflowType.Modify)
                                            ? InstallWorkflowStep.ModifyInstallSummary : InstallWorkflowStep.InstallSummary;

                switch (CurrentPage.Step)
                {
                    case InstallWorkflowStep.LicenseAgreement:
                        nextStep = InstallWorkflowStep.Welcome;
                        break;

                    case InstallWorkflowStep.Welcome:
                        // AskForInstallFolder returns true, so Welcome currently goes to
                        // SelectInstallFolder.
                        if (_installConfig.AskForInstallFolder())
                        {
                            nextStep = InstallWorkflowStep.SelectInstallFolder;
                        }
                        else if (_installConfig.AskForHttpPorts())
                        {
                            nextStep = InstallWorkflowStep.SetHTTPPorts;
                        }
                        else if (_installConfig.AskForClientUrl())
                        {
                            nextStep = InstallWorkflowStep.AskClientUrl;
                        }
                        else
                        {
                            nextStep = endStep;
                        }
                        break;

                    case InstallWorkflowStep.SelectInstallFolder:
                        // This calls AskForHttpPorts again, which re-reads the active TCP
                        // listeners and may move default ports to 6320/6321. If those are free,
                        // the ports page is skipped and the flow goes to SetServerIPAddress.
                        if (_installConfig.AskForHttpPorts())
                        {
                            nextStep = InstallWorkflowStep.SetHTTPPorts;
                        }
                        else
                        {
                            nextStep = InstallWorkflowStep.SetServerIPAddress;
                        }
                        break;

                    case InstallWorkflowStep.SetHTTPPorts:
                        nextStep = InstallWorkflowStep.SetServerIPAddress;
                        break;

                    case InstallWorkflowStep.SetServerIPAddress:
                        // AskForClientUrl returns true, so this step leads to AskClientUrl and
                        // then SelectRegion.
                        if (_installConfig.AskForClientUrl())
                        {
                            nextStep = InstallWorkflowStep.AskClientUrl;
                        }
                        else
                        {
                            nextStep = endStep;
                        }
                        break;

                    case InstallWorkflowStep.AskClientUrl:
                        nextStep = InstallWorkflowStep.SelectRegion;
                        break;

                    case InstallWorkflowStep.SelectRegion:
                        nextStep = endStep;
                        break;

                    case InstallWorkflowStep.InstallSummary:
                        nextStep = InstallWorkflowStep.InstallProgress;
                        break;
                    case InstallWorkflowStep.ModifyInstallSummary:
                        nextStep = InstallWorkflowStep.InstallProgress;
                        break;
                    default:
                        // Any step not listed, such as InstallProgress, throws if its page allows
                        // moving next and passes Validate.
                        throw new NotImplementedException();
                }

                if (nextStep != CurrentPage.Step)
                {
                    returnFlag = true;

                    InstallWorkflowStep previousStep = CurrentPage.Step;

                    CurrentPage = _pages[nextStep];
                    // This records where the page was entered from, so MovePrevious can return
                    // there. Because pages are reused, entering a page by another path overwrites
                    // the value. For example, Welcome to SelectInstallFolder to SetServerIPAddress
                    // leaves PreviousStep as SelectInstallFolder on the last page.
                    CurrentPage.PreviousStep = previousStep;

                    CurrentPage.Refresh();
                }
            }

            return returnFlag;
        }

        /// <summary>
        /// Move to the previous page, if possible.
        /// </summary>
        /// <returns>Returns true if we have moved to the previous page, otherwise false.</returns>
        public bool MovePrevious()
        {
            bool returnFlag = false;

            // A PreviousStep equal to the page's own step means there is nowhere to go back to.
            // This class never sets PreviousStep on the starting page, so that value comes from
            // the view model.
            if (CurrentPage.CanMovePrevious && CurrentPage.PreviousStep != CurrentPage.Step)
            {
                returnFlag = true;
                // Going back does not touch the destination's PreviousStep, so it keeps the value
                // from when it was entered forward, and repeated Back presses walk the chain.
                CurrentPage = _pages[CurrentPage.PreviousStep];

                CurrentPage.Refresh();
            }

            return returnFlag;
        }

        #endregion

        #region Private Methods

        private void InitializePages()
        {
            // Every step that MoveNext or the constructor looks up needs an entry here, or the
            // dictionary lookup throws KeyNotFoundException.
            _pages = new Dictionary<InstallWorkflowStep, BaseWizardViewModel>();

            _pages.Add(InstallWorkflowStep.LicenseAgreement, new LicenseAgreementViewModel(_installConfig, _messageBoxService));
            _pages.Add(InstallWorkflowStep.Welcome, new WelcomeViewModel(_installConfig, _messageBoxService));
            // Only the folder page is given a CommonSelectFolder, for browsing to a folder.
            _pages.Add(InstallWorkflowStep.SelectInstallFolder, new SelectInstallFolderViewModel(_installConfig, new CommonSelectFolder(), _messageBoxService));
            _pages.Add(InstallWorkflowStep.SetHTTPPorts, new SetHTTPPortsViewModel(_installConfig, _messageBoxService));
            _pages.Add(InstallWorkflowStep.SetServerIPAddress, new SetServerIPAddressViewModel(_installConfig, _messageBoxService));
            _pages.Add(InstallWorkflowStep.AskClientUrl, new AskClientUrlViewModel(_installConfig, _messageBoxService));
            _pages.Add(InstallWorkflowStep.SelectRegion, new SelectRegionViewModel(_installConfig, _messageBoxService));
            _pages.Add(InstallWorkflowStep.InstallSummary, new InstallSummaryViewModel(_installConfig, _messageBoxService));
            _pages.Add(InstallWorkflowStep.ModifyInstallSummary, new ModifyInstallSummaryViewModel(_installConfig, _messageBoxService));
            // Only the progress page receives the bootstrapper, which it needs to run the engine.
            _pages.Add(InstallWorkflowStep.InstallProgress, new InstallProgressViewModel(_installConfig, _bootstrap, _messageBoxService));
        }

        #endregion
    }
}
