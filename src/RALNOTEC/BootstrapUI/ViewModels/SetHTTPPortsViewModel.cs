/*
 * Port step in which the two ports are edited as text. They are checked by the data-annotation
 * attributes on the properties and by a no-duplicates rule, and are written into the config's IIS
 * options only when both checks pass.
 */
using System;
using System.ComponentModel.DataAnnotations ;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;
using System.Windows;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class SetHTTPPortsViewModel : BaseWizardViewModel
    {
        public SetHTTPPortsViewModel(InstallerConfig installConfig, IMessageBoxService messageBoxService)
            : base(installConfig, messageBoxService)
        {
            // The current ushort values are shown as text, so the fields start with the stored
            // ports.
            this.HttpPort = installConfig.IISOptions.HttpPort.ToString();
            this.SSLPort = installConfig.IISOptions.SSLPort.ToString();
            this.CanMoveNext = true;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.SetHTTPPorts;
            }
        }

        /// <summary>
        /// Equal port numbers are rejected. Once validation passes, each value is a number within
        /// 1 to 65535, so the conversion to ushort cannot fail.
        /// </summary>
        public override bool Validate()
        {
            bool result = false;
            ValidateModel();
            if (HasErrors)
            {
                ShowMessage(Resources.SetHTTPPorts.InvalidPort, System.Windows.MessageBoxButton.OK);
            }
            else if (Convert.ToUInt16(HttpPort) == Convert.ToUInt16(SSLPort))
            {
                  // The comparison is numeric, so entries such as 080 and 80 both read as 80 and
                  // are rejected as duplicates.
                  ShowMessage(Resources.SetHTTPPorts.InvalidDuplicatePort, System.Windows.MessageBoxButton.OK);
            }
            else
            {
                _installConfig.IISOptions.HttpPort = Convert.ToUInt16(HttpPort);
                _installConfig.IISOptions.SSLPort = Convert.ToUInt16(SSLPort);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The port is kept as text; Range compares its numeric value, so 0 or 70000 fail
        /// validation.
        /// </summary>
        [Required, Range(1, 65535)]
        public string HttpPort { get; set; }

        [Required, Range(1,65535)]
        public string SSLPort {get; set; }

        
    }
}
