/*
 * Marks one stored HL7 message as parsed or not, on its own connection that is opened and closed
 * on each call.
 */
using MySql.Data.MySqlClient;

namespace TalroLio
{
    public class AnesthVSDatas
    {
        /// <summary>
        /// Records whether the stored message has been parsed.
        /// </summary>
        public static void SetHL7MessageStatus(string messageID, bool isMessageParsed, string connectionString)
        {
            using (MySqlConnection sqlConnection = new MySqlConnection(connectionString))
            {
                sqlConnection.Open();
                // The parameters keep messageID out of the SQL text; an ID that matches no row
                // changes nothing and raises no error.
                MySqlCommand comm = new MySqlCommand("UPDATE aaa_hl7data SET Processed = @Processed WHERE MessageID = @MessageID", sqlConnection);
                comm.Parameters.AddWithValue("@Processed", isMessageParsed);
                comm.Parameters.AddWithValue("@MessageID", messageID);
                comm.ExecuteNonQuery();
            }
        }
    }
}
