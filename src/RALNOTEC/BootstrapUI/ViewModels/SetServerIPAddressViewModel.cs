/*
 * Server address step that lists the machine's active IPv4 addresses and lets the user either pick
 * one or use the machine name instead. The constructor builds the adapter list, reselects the
 * adapter whose address matches the stored one, and restores the host-name choice. Validate then
 * writes the choice and the resulting address into the shared config. UseHostName and UseIPAddress
 * are two views of a single field.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BrareTra.RALNOTEC.BootstrapUI.Infrastructure;

namespace BrareTra.RALNOTEC.BootstrapUI.ViewModels
{
    class SetServerIPAddressViewModel : BaseWizardViewModel
    {
        IPNetworkAdapter _adapter;
        ObservableCollection<IPNetworkAdapter> _adapters = new ObservableCollection<IPNetworkAdapter>();

        public SetServerIPAddressViewModel(InstallerConfig config, IMessageBoxService messageBoxService)
            : base(config,messageBoxService)
        {
            NextLabel = Resources.Wizard.NextButton;
            CanMoveNext = true;
            GetInterfaces();

            if (!String.IsNullOrEmpty(_installConfig.ServerAddress))
            {
                // If the stored address is no longer among the adapters, for example after a
                // network change, the selection is left empty. The IP option then cannot pass
                // validation until an adapter is chosen.
                SelectedAdapter = _adapters.Where(a => a.IPAddress == _installConfig.ServerAddress).FirstOrDefault();
            }
            else
            {
                // When no address is stored, the first adapter is taken, or none when there is no
                // qualifying adapter.
                SelectedAdapter = _adapters.FirstOrDefault();
            }

            this.UseHostName = config.UseServerHostName;
        }

        public override InstallWorkflowStep Step
        {
            get
            {
                return InstallWorkflowStep.SetServerIPAddress;
            }
        }

        bool _useHostName;

        public bool UseHostName
        {
            get { return _useHostName; }

            set { ChangeNotifyProperty(ref _useHostName, value, true);
                  // UseIPAddress has no field of its own, so a change here must also raise its
                  // notification.
                  NotifyProperty("UseIPAddress");
                }

        }

        public bool UseIPAddress
        {
            get { return !_useHostName; }

            set
            {
                 // Writes the inverted value into the shared field, so setting UseIPAddress to
                 // true makes UseHostName false.
                 ChangeNotifyProperty(ref _useHostName, !value, true); 
            }
        }

        public IPNetworkAdapter SelectedAdapter
        {
            get
            {
                return _adapter;
            }

            set
            {
                ChangeNotifyProperty(ref _adapter, value, true);
            }
            
        }

        /// <summary>
        /// With the host name option, the machine name is stored in place of an address; the IP
        /// address option needs a chosen adapter.
        /// </summary>
        public override bool Validate()
        {
            // Returns false in this case without showing any message.
            if (!UseHostName && SelectedAdapter == null)
            {
                return false;
            }
            _installConfig.UseServerHostName = UseHostName;
            if (!UseHostName)
            {
                _installConfig.ServerAddress = SelectedAdapter.IPAddress;
            }
            else
            {
                _installConfig.ServerAddress = Environment.MachineName;
            }

            return true;
        }

        public ObservableCollection<IPNetworkAdapter> Adapters
        {
            get { return _adapters; }
        }


        private void GetInterfaces()
        {
            // Each adapter entry pairs one IPv4 address with its interface, so an interface with
            // two addresses gives two entries. Loopback interfaces, interfaces that are not up,
            // non-IPv4 addresses and loopback addresses are skipped.
            foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (netInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    if (netInterface.OperationalStatus == OperationalStatus.Up)
                    {
                        foreach (UnicastIPAddressInformation item in netInterface.GetIPProperties().UnicastAddresses)
                        {
                            if (item.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (!System.Net.IPAddress.IsLoopback(item.Address))
                                {
                                    IPNetworkAdapter adapter = new IPNetworkAdapter();
                                    adapter.IPAddress = item.Address.ToString();
                                    adapter.Description = String.Format("{0} ({1})", adapter.IPAddress, netInterface.Name);                                            
                                    _adapters.Add(adapter);
                                }                                
                            }
                        }
                    }
                }
            }
        }
    }
}
