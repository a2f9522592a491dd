using System;
using Microsoft.Win32;

namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// Collects the wizard choices and can save them under the current user's registry so an
    /// install can resume after a reboot.
    /// </summary>
    internal class InstallerConfig
    {
        private const string INSTALL_OPT_KEY = @"Software\BrareTra Infinite\install";

        public InstallerConfig()
        {
            IISOptions = new IISOptions();
            UseServerHostName = true;
        }

        public InstallerConfig PreviousConfig { get; set; }

        public bool RebootResume { get; set; }

        public string InstallFolder { get; set; }

        public bool ExistingInstallFolder { get; set; }

        public bool ExistingWebInstall { get; set; }

        public IISOptions IISOptions { get; private set; }

        public string ClientUrl { get; set; }

        /// <summary>
        /// The name of the folder BrareTra gets installed into.
        /// </summary>
        public string DefaultProductFolder { get { return "BrareTra IUM DradeVio\\"; } }

        public string MFPRegion { get; set; }

        public bool UseServerHostName { get; set; }

        public string ServerAddress { get; set; }

        public InstallerConfig Copy()
        {
            // The shallow clone would share IISOptions with this instance, so it is replaced with
            // its own copy before return.
            InstallerConfig clone = MemberwiseClone() as InstallerConfig;
            clone.IISOptions = IISOptions.Copy();

            if (PreviousConfig != null)
            {
                // PreviousConfig is copied in depth too, so the snapshot taken at detection is not
                // changed by later wizard edits.
                clone.PreviousConfig = PreviousConfig.Copy();
            }

            return clone;
        }

        public void RestoreOptions()
        {
            bool existingOptions = false;

            using (var optKey = Registry.CurrentUser.OpenSubKey(INSTALL_OPT_KEY, false))
            {
                if (optKey != null)
                {
                    existingOptions = true;
                    // Finding the saved key is what marks this run as a reboot resume.
                    RebootResume = true;

                    InstallFolder = (string)optKey.GetValue("InstallFolder", "");
                    IISOptions.HttpPort = Convert.ToUInt16(optKey.GetValue("IISHttpPort", 80));
                    IISOptions.SSLPort = Convert.ToUInt16(optKey.GetValue("IISSslPort", 443));
                    ClientUrl = (string)optKey.GetValue("ClientUrl", "");
                    MFPRegion = (string)optKey.GetValue("MFPRegion", "The Americas");
                    // The value is stored as an int by StoreOptions, so a value of another type
                    // here makes the cast throw.
                    UseServerHostName = (int)optKey.GetValue("UseServerHostName", 1) == 1;
                    ServerAddress = (string)optKey.GetValue("ServerAddress", Environment.MachineName);
                }
            }

            if (existingOptions)
            {
                // The key is removed once read, so the saved options are applied on one resume
                // only.
                DeleteOptions();
            }

            //
            // NOTE: ExistingWebInstall is set in InfiniteBootstrap.DoDetectComplete.
            //
        }

        public void StoreOptions()
        {
            // Save important installation options to resume.
            using (RegistryKey optKey = Registry.CurrentUser.CreateSubKey(INSTALL_OPT_KEY))
            {
                optKey.SetValue("InstallFolder", this.InstallFolder);
                optKey.SetValue("IISHttpPort", this.IISOptions.HttpPort);
                optKey.SetValue("IISSslPort", this.IISOptions.SSLPort);
                optKey.SetValue("ClientUrl", this.ClientUrl);
                optKey.SetValue("MFPRegion", this.MFPRegion);
                // Saved as 1 or 0 because the registry holds no bool; RestoreOptions reads it back
                // by comparing with 1.
                optKey.SetValue("UseServerHostName", this.UseServerHostName ? 1 : 0);
                optKey.SetValue("ServerAddress", ServerAddress);
            }
        }

        public void DeleteOptions()
        {
            try
            {
                // Throws when the key does not exist, which is the usual case on a first run; the
                // catch lets that pass.
                Registry.CurrentUser.DeleteSubKey(INSTALL_OPT_KEY);
            }
            catch { /* We don't care if these fail, not important we let the install pass */ }
        }

        public bool AskForHttpPorts()
        {
            bool askQuestions = false;

            if (!ExistingWebInstall)
            {
                askQuestions = IISOptions.CheckPortsInUse();

                // If we need to ask the HTTP/SSL ports question and the user previously didn't specify
                // non-standard HTTP/SSL ports, then try the following ports as a default before asking the user:
                // HTTP = 6320, SSL = 6321
                if (askQuestions == true && IISOptions.UsingNonStandardPorts == false)
                {
                    // Standard ports are taken, so a fixed fallback pair is tried before the user
                    // is asked.
                    IISOptions.HttpPort = 6320;
                    IISOptions.SSLPort = 6321;

                    // The user is asked only if the fallback pair is also in use.
                    askQuestions = IISOptions.CheckPortsInUse();    // Do they need to specify a HTTP/SSL ports that are different from the loaded options?
                }
            }
            else
            {
                askQuestions = false;   // This is an existing web installation, so don't ask this question because the users can't change it anyway
                                        // and it'll just confuse them.
            }

            return askQuestions;
        }

        public bool AskForInstallFolder()
        {
            //
            // Even if the installation folder has been detected or specified then we'll ask the user where they want to install the product
            // so they can customise where they want to install the product.  The WizardPage UI will have disabled browsing if we're using an
            // existing install folder.
            //

            return true;
        }

        public bool AskForClientUrl()
        {
            return true;
        }
    }
}
