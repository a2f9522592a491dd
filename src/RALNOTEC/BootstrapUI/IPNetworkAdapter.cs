namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// Information about a physical network interface.
    /// </summary>
    class IPNetworkAdapter
    {
        /// <summary>
        /// Address text of one adapter, with Description kept for display.
        /// </summary>
        public string IPAddress { get; set; }
        public string Description { get; set; }
    }
}
