/*
 * Command-line front end: the first argument picks a verb and the second is its text. Each verb
 * calls Crypto4 or ServiceControl with the fixed service name TalroLio. The process exits 0 after
 * any known verb and 1 after printing usage.
 */
using System;
using System.Reflection;
using BelroVio;

namespace BelroVioExample
{
    /// <summary>
    /// Example over BelroVio: encrypt or decrypt a password for BelroVioConfig.xml, and install,
    /// uninstall, start, stop or ask the status of the TalroLio service.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // The assembly that holds Service1 and TalroLio's ProjectInstaller; it is passed to
            // the install, uninstall, start and stop calls and is looked up whichever verb is
            // given.
            Assembly talroLio = typeof(TalroLio.Service1).Assembly;
            // Missing arguments become empty strings, so running with no arguments lands in the
            // default case and exits 1, and a bare encrypt encrypts the empty string.
            string verb = args.Length > 0 ? args[0] : string.Empty;
            string text = args.Length > 1 ? args[1] : string.Empty;
            switch (verb)
            {
                case "encrypt":
                    Console.WriteLine(Crypto4.Encrypt(text));
                    break;
                case "decrypt":
                    Console.WriteLine(Crypto4.Decrypt(text));
                    break;
                case "install":
                    ServiceControl.InstallService("TalroLio", talroLio);
                    break;
                case "uninstall":
                    ServiceControl.UnInstallService("TalroLio", talroLio);
                    break;
                case "start":
                    ServiceControl.StartService("TalroLio", talroLio, text);
                    break;
                case "stop":
                    ServiceControl.StopService("TalroLio", talroLio);
                    break;
                case "status":
                    Console.WriteLine("installed: " + ServiceControl.IsServiceInstalled("TalroLio") + ", running: " + ServiceControl.IsServiceRunning("TalroLio"));
                    break;
                default:
                    Console.WriteLine("usage: encrypt TEXT | decrypt TEXT | install | uninstall | start [CONNECTIONSTRING] | stop | status");
                    return 1;
            }
            return 0;
        }
    }
}
