/*
 * Implements in memory the engine interface that the bootstrapper application calls. Variable
 * sets, plans, applies and local sources go into public collections that tests read back. String
 * variables can be read through the same native buffer protocol the application uses.
 * CreateBootstrapper builds the application against this engine, so the application talks to
 * nothing else. Members the tests do not reach throw NotImplementedException, so an unexpected
 * engine call fails the test.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrareTra.RALNOTEC.BootstrapUI.Tests
{
    /// <summary>
    /// Burn's engine as the BA sees it: records the variables set, the plans and applies asked for and the local sources set.
    /// </summary>
    class TestEngine : IBootstrapperEngine
    {
        /// <summary>
        /// Holds strings set by the application and values seeded by tests, both answered by
        /// GetVariableString.
        /// </summary>
        public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
        public readonly Dictionary<string, long> Numerics = new Dictionary<string, long>();
        public readonly List<LaunchAction> Plans = new List<LaunchAction>();
        /// <summary>
        /// Each entry is the package or container id, the payload id and the path, in call order.
        /// </summary>
        public readonly List<(string, string, string)> LocalSources = new List<(string, string, string)>();
        /// <summary>
        /// Counts Apply calls; the window handle passed is ignored.
        /// </summary>
        public int Applies;

        /// <summary>
        /// Makes the BA as Burn's managed host does, from the wix.bootstrapper section of this domain's config.
        /// </summary>
        public InfiniteBootstrap CreateBootstrapper()
        {
            var command = new Command();
            // The factory reads its configuration from the current domain, so the cast fails
            // unless that configuration names InfiniteBootstrap.
            return (InfiniteBootstrap)new BootstrapperApplicationFactory().Create(this, ref command);
        }

        /// <summary>
        /// The value arrives as a pointer to a null-terminated UTF-16 string and is read up to the
        /// terminator.
        /// </summary>
        public void SetVariableString(string wzVariable, IntPtr wzValue) { Strings[wzVariable] = Marshal.PtrToStringUni(wzValue); }
        public void SetVariableNumeric(string wzVariable, long llValue) { Numerics[wzVariable] = llValue; }
        public void Plan(LaunchAction action) { Plans.Add(action); }
        public void Apply(IntPtr hwndParent) { Applies++; }
        public void Log(LogLevel level, string wzMessage) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { LocalSources.Add((wzPackageOrContainerId, wzPayloadId, wzPath)); }

        /// <summary>
        /// Answers from Strings as Burn does: not found when absent, more data with the length needed when the buffer is short.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!Strings.TryGetValue(wzVariable, out value))
            {
                return unchecked((int)0x80070490);
            }
            // The buffer size counts the terminator, so it must exceed the string length; a short
            // buffer gets the needed size back. For example, a 100-character value with pcchValue
            // 80 sets pcchValue to 101 and returns the short-buffer code.
            if (pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return unchecked((int)0x800700EA);
            }
            // Copies the characters plus the terminator, value.Length + 1 chars, into the caller's
            // buffer; 0 reports success.
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            return 0;
        }

        /// <summary>
        /// From here on every member throws, so any test path that reaches one fails.
        /// </summary>
        public void GetPackageCount(out int pcPackages) { throw new NotImplementedException(); }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotImplementedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotImplementedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotImplementedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotImplementedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotImplementedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotImplementedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotImplementedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotImplementedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotImplementedException(); }
        public void CloseSplashScreen() { throw new NotImplementedException(); }
        public void Detect(IntPtr hwndParent) { throw new NotImplementedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotImplementedException(); }
        public void Quit(int dwExitCode) { throw new NotImplementedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotImplementedException(); }
    }
}
