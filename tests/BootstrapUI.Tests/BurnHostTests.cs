/*
 * Tests the bootstrapper application against Burn's host contract: it loads through the shipped
 * config in a separate application domain, passes the wizard's choices to the engine as variables,
 * resolves payloads from the original bundle and applies an uninstall plan. Apart from the first
 * test, each runs the application against TestEngine, which records what the engine is asked to
 * do. Events are raised by calling the IBootstrapperApplication callbacks directly, as Burn would.
 */
using System;
using System.IO;
using BrareTra.RALNOTEC.BootstrapUI.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace BrareTra.RALNOTEC.BootstrapUI.Tests
{
    public class BurnHostTests
    {
        [Fact]
        public void BurnsManagedHostLoadsInfiniteBootstrapThroughTheShippedConfig()
        {
            // CodeBase is a file URI; LocalPath turns it into a path, so the new domain's base and
            // config file sit beside the test assembly.
            string folder = Path.GetDirectoryName(new Uri(typeof(BurnHostTests).Assembly.CodeBase).LocalPath);
            var setup = new AppDomainSetup
            {
                ApplicationBase = folder,
                ConfigurationFile = Path.Combine(folder, "BootstrapperCore.config")
            };
            // A separate domain is needed because a domain's configuration file is fixed when it
            // is created, and the factory reads the shipped BootstrapperCore.config there.
            AppDomain domain = AppDomain.CreateDomain("BurnHost", null, setup);
            try
            {
                // The factory is created inside the new domain and unwrapped across the boundary;
                // a null engine is enough to construct the application.
                var factory = (BootstrapperApplicationFactory)domain.CreateInstanceAndUnwrap("BootstrapperCore", typeof(BootstrapperApplicationFactory).FullName);
                var command = new Command();

                IBootstrapperApplication application = factory.Create(null, ref command);

                Assert.IsType<InfiniteBootstrap>(application);
            }
            finally
            {
                // Unloading in finally releases the domain even when the assertion fails.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void InstallProgressHandsTheChoicesToTheEngineAndPlansOnce()
        {
            var engine = new TestEngine();
            InfiniteBootstrap bootstrapper = engine.CreateBootstrapper();
            var config = new InstallerConfig
            {
                InstallFolder = @"D:\Apps\Infinite\",
                ClientUrl = "https://clients.example.test/Services",
                MFPRegion = "Europe",
                ServerAddress = "192.0.2.10"
            };
            config.IISOptions.HttpPort = 6320;
            config.IISOptions.SSLPort = 6321;
            var page = new InstallProgressViewModel(config, bootstrapper, null);

            // Refreshed twice; the single recorded plan shows that the page plans only once.
            page.Refresh();
            page.Refresh();

            Assert.Equal(LaunchAction.Install, Assert.Single(engine.Plans));
            // Config fields map to engine variables by name: ClientUrl goes to PAClientUrl, and
            // the IIS ports become the numeric variables PAWebHttpPort and PAWebSslPort.
            Assert.Equal(@"D:\Apps\Infinite\", engine.Strings["InstallFolder"]);
            Assert.Equal("https://clients.example.test/Services", engine.Strings["PAClientUrl"]);
            Assert.Equal("Europe", engine.Strings["MFPRegion"]);
            Assert.Equal("192.0.2.10", engine.Strings["ServerAddress"]);
            Assert.Equal(6320, engine.Numerics["PAWebHttpPort"]);
            Assert.Equal(6321, engine.Numerics["PAWebSslPort"]);
            // While the install runs, the page does not allow exit.
            Assert.False(page.CanExit);

            IBootstrapperApplication application = bootstrapper;
            // Each package begin moves the progress text: the web installer, then the IIS setup,
            // then prerequisites, which shows the clean-up step.
            application.OnExecutePackageBegin("WebInstaller", true);
            Assert.Equal(Resources.InstallProgress.InstallingWeb, page.InstallStep);
            application.OnExecutePackageBegin("IISSetup", true);
            Assert.Equal(Resources.InstallProgress.InstallingIIS, page.InstallStep);
            application.OnExecutePackageBegin("Prerequisites", true);
            Assert.Equal(Resources.InstallProgress.InstallCleaningUp, page.InstallStep);
        }

        [Fact]
        public void AttachedPayloadsAreResolvedFromTheOriginalBundle()
        {
            // Longer than the 80 characters BootstrapperCore asks for first, so the engine answers more data once.
            const string bundle = @"C:\ProgramData\Package Cache\{6F1E7C4A-2B3D-4E5F-8A9B-0C1D2E3F4A5B}\BrareTraInfiniteSetup.exe";
            var engine = new TestEngine();
            engine.Strings["WixBundleOriginalSource"] = bundle;
            InfiniteBootstrap bootstrapper = engine.CreateBootstrapper();
            // Run attaches this handler; Run itself needs Burn's detection and WPF.
            bootstrapper.ResolveSource += (EventHandler<ResolveSourceEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ResolveSourceEventArgs>), bootstrapper, "DoResolveSource");
            IBootstrapperApplication application = bootstrapper;

            // A payload outside the attached container is left to the engine: None is returned and
            // no local source is set.
            Assert.Equal(Result.None, application.OnResolveSource("WebInstaller", "WebInstaller.msi", @"C:\Temp\WebInstaller.msi", null));
            Assert.Empty(engine.LocalSources);

            // For the attached container, the payload's local source is pointed at the path read
            // from WixBundleOriginalSource, and Retry makes the engine fetch it again from there.
            Assert.Equal(Result.Retry, application.OnResolveSource("WixAttachedContainer", "IISSetup.msi", @"C:\Temp\IISSetup.msi", null));
            Assert.Equal(("WixAttachedContainer", "IISSetup.msi", bundle), Assert.Single(engine.LocalSources));
        }

        [Fact]
        public void UninstallPlansAppliesOnPlanCompleteAndKeepsTheWindowOpen()
        {
            var engine = new TestEngine();
            InfiniteBootstrap bootstrapper = engine.CreateBootstrapper();
            var uninstall = new UninstallViewModel(bootstrapper, null);

            // StartUninstall only plans; nothing is applied until plan completion is reported.
            uninstall.StartUninstall();
            Assert.Equal(LaunchAction.Uninstall, Assert.Single(engine.Plans));
            Assert.Equal(0, engine.Applies);

            ((IBootstrapperApplication)bootstrapper).OnPlanComplete(0);
            // The plan-complete callback triggers exactly one Apply, and HandleWindowClosing then
            // answers false while the uninstall runs.
            Assert.Equal(1, engine.Applies);
            Assert.False(uninstall.HandleWindowClosing());
        }
    }
}
