namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// The pages of the install wizard.
    /// </summary>
    enum InstallWorkflowStep
    {
        LicenseAgreement,
        Welcome,
        SelectInstallFolder,
        SetHTTPPorts,
        SetServerIPAddress,
        AskClientUrl,
        SelectRegion,
        InstallSummary,
        ModifyInstallSummary,
        InstallProgress
    }
}
