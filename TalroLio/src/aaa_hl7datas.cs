using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;

namespace TalroLio
{
    /// <summary>
    /// The stored HL7 messages and their parsing into the segment tables, on the connection string
    /// the service builds.
    /// </summary>
    public class aaa_hl7datas
    {
        /// <summary>
        /// The stored messages that are not parsed yet.
        /// </summary>
        public static List<aaa_hl7data> CreateObjects(string connectionString)
        {
            List<aaa_hl7data> listaaa_hl7data = new List<aaa_hl7data>();
            using (MySqlConnection sqlConnection = new MySqlConnection(connectionString))
            {
                sqlConnection.Open();
                MySqlCommand comm = new MySqlCommand("SELECT MessageID, HL7Message, Processed FROM aaa_hl7data WHERE Processed = 0", sqlConnection);
                using (MySqlDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        aaa_hl7data hl7data = new aaa_hl7data();
                        hl7data.MessageID = reader.GetString(0);
                        hl7data.HL7Message = reader.GetString(1);
                        hl7data.Processed = reader.GetBoolean(2);
                        listaaa_hl7data.Add(hl7data);
                    }
                }
            }
            return listaaa_hl7data;
        }

        /// <summary>
        /// Writes one row per MSH, PID, OBR and OBX segment, keyed by messageID, so a message parsed
        /// again overwrites its rows; other segments are skipped. Segments end at a carriage return
        /// or a line feed, fields are split on '|' and components on '^'. Returns false when the
        /// text does not begin with an MSH segment or a write fails. A processed message is not
        /// written again.
        /// </summary>
        public static bool ParseHL7Messages(string hl7Message, string messageID, bool processed, string connectionString)
        {
            if (processed)
            {
                return true;
            }
            string[] segments = hl7Message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0 || !segments[0].StartsWith("MSH|", StringComparison.Ordinal))
            {
                return false;
            }
            try
            {
                using (MySqlConnection sqlConnection = new MySqlConnection(connectionString))
                {
                    sqlConnection.Open();
                    foreach (string segment in segments)
                    {
                        List<string> fields = new List<string>(segment.Split('|'));
                        // MSH-1 is the field separator itself, so the text after "MSH" is MSH-2, while
                        // the text after "PID" is PID-1.
                        if (fields[0] == "MSH")
                        {
                            fields.Insert(1, "|");
                        }
                        switch (fields[0])
                        {
                            case "MSH":
                                Replace(sqlConnection, "aaa_segment_msh_a", messageID,
                                    new string[] { "VendorVersion", "MSH_F3_C1", "MSH_F3_C2", "MSH_F4_C1", "MSH_F7_C1", "MSH_F10_C1" },
                                    Field(fields, 12), Component(fields, 3, 1), Component(fields, 3, 2), Component(fields, 4, 1), Component(fields, 7, 1), Component(fields, 10, 1));
                                break;
                            case "PID":
                                Replace(sqlConnection, "aaa_segment_pid_a", messageID, new string[] { "PID_F3_C1" }, Component(fields, 3, 1));
                                break;
                            case "OBR":
                                Replace(sqlConnection, "aaa_segment_obr_a", messageID, new string[] { "OBR_F7_C1", "OBR_F8_C1" }, Component(fields, 7, 1), Component(fields, 8, 1));
                                break;
                            case "OBX":
                                Replace(sqlConnection, "aaa_segment_obx_a", messageID,
                                    new string[] { "OBX_F3_C1", "OBX_F3_C2", "OBX_F4_C1", "OBX_RESULTDATA", "OBX_F14_C1" },
                                    Component(fields, 3, 1), Component(fields, 3, 2), Component(fields, 4, 1), Field(fields, 5), Component(fields, 14, 1));
                                break;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Field number of the segment, empty when the segment is shorter.
        /// </summary>
        private static string Field(List<string> fields, int number)
        {
            return number < fields.Count ? fields[number] : string.Empty;
        }

        /// <summary>
        /// Component number (from 1) of the field, empty when the field has fewer.
        /// </summary>
        private static string Component(List<string> fields, int number, int component)
        {
            string[] components = Field(fields, number).Split('^');
            return component <= components.Length ? components[component - 1] : string.Empty;
        }

        private static void Replace(MySqlConnection sqlConnection, string table, string messageID, string[] columns, params string[] values)
        {
            MySqlCommand comm = new MySqlCommand("REPLACE INTO " + table + "(MessageID, " + string.Join(", ", columns) + ") VALUES(@MessageID, @" + string.Join(", @", columns) + ")", sqlConnection);
            comm.Parameters.AddWithValue("@MessageID", messageID);
            for (int i = 0; i < columns.Length; i++)
            {
                comm.Parameters.AddWithValue("@" + columns[i], values[i]);
            }
            comm.ExecuteNonQuery();
        }
    }
}
