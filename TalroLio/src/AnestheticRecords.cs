/*
 * Reads single values for an anesthetic record by its number, each query parameterized and run
 * through DataCore. A middle-tier client instead forwards to Meth, which here throws
 * NotSupportedException.
 */
using System.Data;
using System.Reflection;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using OpenDentBusiness;

namespace TalroLio
{
    public class AnestheticRecords
    {
        /// <summary>
        /// The record's location, 0 when there is none.
        /// </summary>
        public static long GetLocationNum(long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anestheticRecordNum);
            }
            string command = "SELECT LocationNum FROM anestheticrecord WHERE AnestheticRecordNum = @AnestheticRecordNum";
            // No row gives null and a NULL column gives empty text; SIn.Long turns both into 0, as
            // it does text that is not a number.
            return SIn.Long(DataCore.GetScalar(command, new MySqlParameter("@AnestheticRecordNum", anestheticRecordNum)));
        }

        /// <summary>
        /// The record's number when the record exists, else 0.
        /// </summary>
        public static long GetRecordNum(long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anestheticRecordNum);
            }
            string command = "SELECT AnestheticRecordNum FROM anestheticrecord WHERE AnestheticRecordNum = @AnestheticRecordNum";
            // Selecting the key itself acts as an existence check: a missing record gives 0, and a
            // present one echoes the argument back.
            return SIn.Long(DataCore.GetScalar(command, new MySqlParameter("@AnestheticRecordNum", anestheticRecordNum)));
        }

        /// <summary>
        /// The patient's weight in kilograms from the record's data, converted when it is stored in
        /// pounds; 0 when the record has no data.
        /// </summary>
        public static double GetPatWgtKgs(long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<double>(MethodBase.GetCurrentMethod(), anestheticRecordNum);
            }
            string command = "SELECT PatWgt, WgtUnitsLbs FROM anestheticdata WHERE AnestheticRecordNum = @AnestheticRecordNum";
            // Only the first data row is used if several rows share the record number.
            DataTable table = DataCore.GetTable(command, new MySqlParameter("@AnestheticRecordNum", anestheticRecordNum));
            if (table.Rows.Count == 0)
            {
                return 0;
            }
            // Empty text gives 0, but text that is not a number makes double.Parse throw.
            double wgt = SIn.Double(table.Rows[0]["PatWgt"].ToString());
            if (SIn.Bool(table.Rows[0]["WgtUnitsLbs"].ToString()))
            {
                // Pounds to kilograms: a stored 154 with the pounds flag set returns 154 / 2.2046,
                // about 69.85.
                wgt = wgt / 2.2046;
            }
            return wgt;
        }
    }
}
