/*
 * Loads the unprocessed waveform rows and claims each one before turning it into an
 * AnesthWaveformData. All of this runs on one connection, which is closed before the list returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace TalroLio
{
    public class AnesthWaveformDatas
    {
        /// <summary>
        /// The stored waveforms not yet expanded. Each is marked processed as it is read, so that it
        /// is expanded once; one already marked by another pass is left to that pass.
        /// </summary>
        public static List<AnesthWaveformData> CreateWaveformObjects(string connectionString)
        {
            List<AnesthWaveformData> listAnesthWaveformData = new List<AnesthWaveformData>();
            DataTable table = new DataTable();
            using (MySqlConnection sqlConnection = new MySqlConnection(connectionString))
            {
                sqlConnection.Open();
                // The whole unprocessed set is read into memory first, so rows added after this
                // query wait for a later call.
                new MySqlDataAdapter("SELECT * FROM anesth_waveformdata WHERE Processed = 0", sqlConnection).Fill(table);
                foreach (DataRow row in table.Rows)
                {
                    // The Processed = 0 test makes the update a claim: when another pass has
                    // already set the flag, the row matches nothing and ExecuteNonQuery gives 0.
                    MySqlCommand comm = new MySqlCommand("UPDATE anesth_waveformdata SET Processed = 1 WHERE WaveformDataNum = @WaveformDataNum AND Processed = 0", sqlConnection);
                    comm.Parameters.AddWithValue("@WaveformDataNum", row["WaveformDataNum"]);
                    if (comm.ExecuteNonQuery() == 0)
                    {
                        continue;
                    }
                    // The row is marked processed in the table before its fields are converted, so
                    // a conversion that throws here leaves that row claimed but not returned.
                    AnesthWaveformData waveform = new AnesthWaveformData();
                    waveform.WaveformDataNum = Convert.ToInt64(row["WaveformDataNum"]);
                    waveform.EKGWaveform = row["EKGWaveform"].ToString();
                    waveform.EKG_SampleRate = Convert.ToInt32(row["EKG_SampleRate"]);
                    waveform.EKG_Res_Correction_Factor = Convert.ToDouble(row["EKG_Res_Correction_Factor"]);
                    waveform.VSTimeStamp = row["VSTimeStamp"].ToString();
                    waveform.MessageID = row["MessageID"].ToString();
                    waveform.Processed = true;
                    listAnesthWaveformData.Add(waveform);
                }
            }
            return listAnesthWaveformData;
        }
    }
}
