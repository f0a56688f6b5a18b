/*
 * Picks a firmware image file from the computer model name reported by WMI, runs the flash
 * executable that sits beside the program on that file, then shows a notice and schedules a
 * restart. All of this runs in the window constructor after InitializeComponent. An unknown model,
 * a failed flash or any exception ends the process through Environment.Exit, with no restart.
 * RomAssign supplies the image file name, or null when no case matches.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows;

namespace BrivaRix
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The path is built from the running executable's directory, so the flash tool must sit
        /// next to the program.
        /// </summary>
        private readonly string nvflash = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\nvflash.exe";

        public MainWindow()
        {
            InitializeComponent();
            try
            {
                string rom = RomAssign();
                if (rom != null)
                {
                    // The image path is wrapped in quotes so a directory containing spaces is
                    // still passed as one argument, e.g. C:\My Tools\X.rom becomes "C:\My
                    // Tools\X.rom".
                    string strCmdLine = "\"" + Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\" + rom + "\"";
                    // Blocking until the flash tool exits keeps the reboot prompt and restart from
                    // starting mid-flash; a non-zero exit code is a failed flash and ends the process
                    // silently, with no reboot.
                    Process flash = Process.Start(nvflash, strCmdLine);
                    flash.WaitForExit();
                    if (flash.ExitCode != 0)
                        Environment.Exit(Environment.ExitCode);
                    MessageBox.Show("System will reboot in 5 seconds.", "NORRANO VBIOS Update", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Show blocks until the message is dismissed, so the five-second restart
                    // countdown starts only afterwards.
                    Process.Start("shutdown", "-r -t 5");
                }
                else
                    Environment.Exit(Environment.ExitCode);
            }
            catch
            {
                // The catch has no filter, so a WMI error, a missing tool or a failed launch all
                // exit quietly.
                Environment.Exit(Environment.ExitCode);
            }
        }

        private string RomAssign()
        {
            string modelInst = null, romInst = null;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM win32_computersystem", new EnumerationOptions(null, TimeSpan.MaxValue, 1, true, false, true, true, false, true, true));
            // If several instances come back, the last model wins; if none, modelInst stays null,
            // no case matches and null is returned. A missing Model value makes ToString throw,
            // which the constructor's catch turns into an exit.
            foreach (ManagementBaseObject managementObject in searcher.Get())
            {
                modelInst = managementObject["Model"].ToString().Trim();
            }
            searcher.Dispose();
            
            // Matching is exact and case-sensitive after Trim, and some model names share one
            // image file.
            switch (modelInst)
            {
                case "AERO 15 YC":
                    romInst = "AERO15YC.rom";
                    break;
                case "AERO 15 XC":
                    romInst = "AERO15XC.rom";
                    break;
                case "AERO 15 KC":
                    romInst = "AERO15KC.rom";
                    break;
                case "AERO 17 YC":
                    romInst = "AERO17YC.rom";
                    break;
                case "AERO 17 HDR YC":
                    romInst = "AERO17YC.rom";
                    break;
                case "AERO 17 XC":
                    romInst = "AERO17XC.rom";
                    break;
                case "AERO 17 HDR XC":
                    romInst = "AERO17XC.rom";
                    break;
                case "AERO 17 KC":
                    romInst = "AERO17KC.rom";
                    break;
                case "AERO 17 HDR KC":
                    romInst = "AERO17KC.rom";
                    break;
                case "AORUS 17G YC":
                    romInst = "AORUS17GYC.rom";
                    break;
                case "AORUS 17G XC":
                    romInst = "AORUS17GXC.rom";
                    break;
                case "AORUS 15P XC":
                    romInst = "AORUS15PXC.rom";
                    break;
                case "AORUS 15P KC":
                    romInst = "AORUS15PKC.rom";
                    break;
                case "AORUS 15G YC":
                    romInst = "AORUS15GYC.rom";
                    break;
                case "AORUS 15G XC":
                    romInst = "AORUS15GXC.rom";
                    break;
                case "AORUS 15G KC":
                    romInst = "AORUS15GKC.rom";
                    break;
            }
            return romInst;
        }
    }
}
