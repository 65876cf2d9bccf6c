using System.Diagnostics;

namespace TalroLio
{
    public class Globals
    {
        /// <summary>
        /// Writes an entry under the source "TalroLio", creating the source in the Application log
        /// when it is missing.
        /// </summary>
        public static void WriteToEventLog(string message, EventLogEntryType type, int eventId)
        {
            if (!EventLog.SourceExists("TalroLio"))
            {
                EventLog.CreateEventSource("TalroLio", "Application");
            }
            EventLog.WriteEntry("TalroLio", message, type, eventId);
        }
    }
}
