/*
 * Picks and runs a silent setup.exe pass. If the InstallShield information folder holds
 * ISSetup.dll, Main compares the file versions of the local setup.exe and the installed copy to
 * choose a repair or upgrade response file; otherwise it chooses a fresh install. RunCommand then
 * launches it and blocks until it ends.
 */
using System.Diagnostics;
using System.IO;

namespace Rentadex.Bellelor.Applications.RdManagerOnlineSilentInstaller
{
    static class Program
    {
        private static void RunCommand(string issFile)
        {
            // Runs setup.exe from the working directory through cmd.exe in a hidden window,
            // passing the response file by a "./" relative path.
            Process p = new Process()
            {
                StartInfo = new ProcessStartInfo("cmd.exe", "/c setup.exe /s /f1\"./" + issFile + "\"")
                {
                    WindowStyle = ProcessWindowStyle.Hidden
                }
            };

            p.Start();
            p.WaitForExit();
        }

        private static void Main(string[] args)
        {
            var installerFile = "setup.exe";
            var installDirectory = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), @"InstallShield Installation Information\{C874A7A3-EFB5-49D7-99FD-E8DC349764D2}");
            string issFile = null;

            if(File.Exists(Path.Combine(installDirectory, "ISSetup.dll")))
            {
                // Version parsing throws if either FileVersion is null or not a dotted number
                // string.
                var newVersion = new System.Version(FileVersionInfo.GetVersionInfo(installerFile).FileVersion);
                var currentInstalledVersion = new System.Version(FileVersionInfo.GetVersionInfo(Path.Combine(installDirectory, "setup.exe")).FileVersion);
                var compareResult = newVersion.CompareTo(currentInstalledVersion);

                if (compareResult == 0)
                {
                    issFile = "Repair.iss";
                }
                else if (compareResult > 0)
                {
                    issFile = "Upgrade.iss";
                }
                else
                {
                    // A downgrade leaves issFile null, so no setup is launched.
                    System.Console.WriteLine("The version currently installed is greater than the version attempting to be installed - no action will be taken by this application.");
                }
            }
            else
            {
                issFile = "Install.iss";
            }

            if (!string.IsNullOrEmpty(issFile))
            {
                RunCommand(issFile);
            }
        }
    }
}
