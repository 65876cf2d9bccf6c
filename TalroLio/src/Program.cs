/*
 * Process entry point. It writes a start entry to the Windows event log, then passes an array
 * holding one Service1 to ServiceRunner.LoadServices.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Timers;
using Newtonsoft.Json;
using System.Runtime.Remoting.Messaging;
using System.ServiceProcess;

namespace TalroLio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            Globals.WriteToEventLog("TalroLio starting...", System.Diagnostics.EventLogEntryType.Information, 7001);

            // The array holds a single service, so this process hosts only Service1.
            ServiceBase[] servicesToRun = { new Service1() };
            ServiceProcess.Helpers.ServiceRunner.LoadServices(servicesToRun);
        }
    }
}
