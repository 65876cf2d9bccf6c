/*
 * Reads the time display setting from the anesthesia preference table, unless the process is a
 * middle-tier client.
 */
using System.Reflection;
using DataConnectionBase;
using OpenDentBusiness;

namespace TalroLio
{
    public class AnesthPrefs
    {
        /// <summary>
        /// "TimeStandard" when the preference's TimeStandard flag is set, else "TimeMilitary".
        /// </summary>
        public static string GetTimeType()
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod());
            }
            string command = "SELECT TimeStandard FROM anesthpreference";
            // Only the first row's value is read; with no row GetScalar gives null, which SIn.Bool
            // treats as false, so the result is TimeMilitary.
            return SIn.Bool(DataCore.GetScalar(command)) ? "TimeStandard" : "TimeMilitary";
        }
    }
}
