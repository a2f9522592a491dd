namespace BrareTra.RALNOTEC.BootstrapUI
{
    /// <summary>
    /// Whether the wizard installs the product or modifies an installed one.
    /// </summary>
    enum InstallWorkflowType
    {
        Install,
        Modify
    }
}
