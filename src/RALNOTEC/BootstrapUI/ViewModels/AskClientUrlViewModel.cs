/*
 * Wizard step that collects the client URL. The constructor preloads the value already held in the
 * shared installer config, and Validate checks it and writes it back to that config only when it
 * passes. Next is enabled from the start, so the check runs when the user moves forward rather
 * than while typing.
 */
using System;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class AskClientUrlViewModel : BaseWizardViewModel
    {
        public AskClientUrlViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig,messageBoxService)
        {
            ClientUrl = installConfig.ClientUrl ;

            this.CanMoveNext = true;
         }
 
        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.AskClientUrl;
            }
        }

        string _clientUrl;

        public string ClientUrl
        {
            get { return _clientUrl; }

            set
            {
                ChangeNotifyProperty(ref _clientUrl, value, true);
            }

        }

        public override void Refresh()
        {
            NextLabel = Resources.Wizard.NextButton;
        }

        public override bool Validate()
        {
            bool result = false;

            if (!String.IsNullOrEmpty(ClientUrl))
            {
                string s = ClientUrl;
                if (!ClientUrl.StartsWith("https://") && !ClientUrl.StartsWith("http://"))
                {
                    s = string.Format("https://{0}/Services", ClientUrl);
                }

                Uri uri;
                result = Uri.TryCreate(s, UriKind.Absolute, out uri);
                if (result)
                {
                    result = uri.Scheme == Uri.UriSchemeHttps;
                }

                if (!result)
                    ShowMessage(Resources.AskClientUrl.InvalidUrl, System.Windows.MessageBoxButton.OK);
                else
                    result = true;
 
            }
            else
            {
                ShowMessage(Resources.AskClientUrl.InvalidUrl, System.Windows.MessageBoxButton.OK);
            }

            if (result)
            {
                // The text is stored as entered; the expanded form is used only for the check.
                _installConfig.ClientUrl = ClientUrl;
            }

            return result;
        }

     
    }
}
