/*
 * Runs the compiled installer program through dotnet in a fresh temporary folder and checks the
 * single line it prints. Each case optionally lays out an installation record and a setup.exe,
 * copying one of two assemblies whose versions differ. The expected message depends on which copy
 * is newer.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Rentadex.Bellelor.Applications.RdManagerOnlineSilentInstaller.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// The assembly under test: it is both the program that dotnet runs and the "older" file
        /// copied into place.
        /// </summary>
        private static readonly string Older = Path.Combine(AppContext.BaseDirectory, "RdManagerOnlineSilentInstaller.dll");
        /// <summary>
        /// The runtime's core library, which the cases treat as having a greater version than
        /// Older.
        /// </summary>
        private static readonly string Newer = typeof(object).Assembly.Location;

        [Theory]
        [InlineData(null, null, "setup.exe /s /f1./Install.iss")]
        [InlineData("newer", "older", "setup.exe /s /f1./Upgrade.iss")]
        [InlineData("older", "older", "setup.exe /s /f1./Repair.iss")]
        [InlineData("older", "newer", "The version currently installed is greater than the version attempting to be installed - no action will be taken by this application.")]
        public void RunsSetupWithTheResponseFileForTheInstalledVersion(string setup, string installed, string expected)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            // When installed is null, nothing is created, and the program should choose
            // Install.iss.
            if (installed != null)
            {
                var record = Directory.CreateDirectory(Path.Combine(folder, @"InstallShield Installation Information\{C874A7A3-EFB5-49D7-99FD-E8DC349764D2}")).FullName;
                File.WriteAllText(Path.Combine(record, "ISSetup.dll"), "");
                // For example, setup "newer" and installed "older" puts this copy in the record
                // and the core library beside it, which should give Upgrade.iss.
                File.Copy(installed == "older" ? Older : Newer, Path.Combine(record, "setup.exe"));
                File.Copy(setup == "older" ? Older : Newer, Path.Combine(folder, "setup.exe"));
            }

            var p = Process.Start(new ProcessStartInfo("dotnet", Older) { WorkingDirectory = folder, RedirectStandardOutput = true });
            // The output is read to the end before WaitForExit, so a full output pipe cannot stall
            // the child.
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Directory.Delete(folder, true);

            // Requires exactly one printed line ending in a bare "\n".
            Assert.Equal(expected + "\n", output);
        }
    }
}
