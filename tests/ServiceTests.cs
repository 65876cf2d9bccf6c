/*
 * Runs the HL7 service in-process through its OnStart and OnStop, and checks its background work
 * by polling the test database. The constructor writes a config file into the program's folder
 * that names the test database, and Dispose stops the service (if a test started it) and deletes
 * that file. Messages and waveforms are stored by SQL before or after start, and WaitFor polls
 * every 100 ms until a condition holds, failing after 30 seconds.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using TalroLio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service started through OnStart, as the service runner starts it, on a config file in the
    /// program's folder that names the test database.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// An HL7 message whose MSH control ID is CTRL1 and whose PID carries 42, which the
        /// waveform test expects as the record number.
        /// </summary>
        private const string Message = "MSH|^~\\&|MON^ACME|HOSP|||20260101120000||ORU^R01|CTRL1|P|2.5\rPID|1||42";

        private readonly TestService service = new TestService();
        private readonly string configPath = Path.Combine(Application.StartupPath, "BelroVioConfig.xml");
        private bool started;

        public ServiceTests()
        {
            TestDatabase.Create();
            string config = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelroVioConfig.xml"));
            // The copy differs only in the database name, and only when the source holds exactly
            // "<ODDbName>talrolio<".
            File.WriteAllText(configPath, config.Replace("<ODDbName>talrolio<", "<ODDbName>" + TestDatabase.Name + "<"));
        }

        public void Dispose()
        {
            // Stop is only called if Start ran, so a test that fails before starting doesn't stop
            // a service that never started.
            if (started)
            {
                service.Stop();
            }
            File.Delete(configPath);
        }

        [Fact]
        public void StartedServiceParsesStoredMessagesPastOneThatIsNotHL7()
        {
            Store("m1", "not an HL7 message");
            Store("m2", Message);
            // The text that isn't HL7 stays at Processed "0" while the later valid message is
            // parsed, so one bad message does not stall the rest.
            Start();
            WaitFor(() => Processed("m2") == "1");
            Assert.Equal("CTRL1", DataCore.GetScalar("SELECT MSH_F10_C1 FROM aaa_segment_msh_a WHERE MessageID = 'm2'"));
            Assert.Equal("0", Processed("m1"));
        }

        [Fact]
        public void EkgWaveformIsExpandedOnceUnderTheMessagesRecordNumber()
        {
            Store("m1", Message);
            StoreWaveform("m1", "12^^-3");
            Start();
            // "12^^-3" expands to three points, with the empty component stored as 0.
            WaitFor(() => PointCount() == 3);
            DataTable points = DataCore.GetTable("SELECT AnestheticRecordNum, EKGPoint FROM anesth_ekgwaveformpoints ORDER BY EKGPointNum");
            Assert.Equal(new[] { "42 12", "42 0", "42 -3" }, Array.ConvertAll(points.Select(), row => row[0] + " " + row[1]));
            // A second waveform expanded shows that a later pass has run.
            StoreWaveform("m2", "5");
            WaitFor(() => PointCount() == 4);
            Assert.Equal("3", DataCore.GetScalar("SELECT COUNT(*) FROM anesth_ekgwaveformpoints WHERE MessageID = 'm1'"));
        }

        private void Start()
        {
            service.Start();
            started = true;
        }

        private static void Store(string messageID, string hl7Message)
        {
            DataCore.NonQ("INSERT INTO aaa_hl7data (MessageID, HL7Message) VALUES (@MessageID, @HL7Message)",
                new MySqlParameter("@MessageID", messageID), new MySqlParameter("@HL7Message", hl7Message));
        }

        private static void StoreWaveform(string messageID, string ekgWaveform)
        {
            DataCore.NonQ("INSERT INTO anesth_waveformdata (MessageID, EKGWaveform) VALUES (@MessageID, @EKGWaveform)",
                new MySqlParameter("@MessageID", messageID), new MySqlParameter("@EKGWaveform", ekgWaveform));
        }

        private static string Processed(string messageID)
        {
            return DataCore.GetScalar("SELECT Processed FROM aaa_hl7data WHERE MessageID = @MessageID", new MySqlParameter("@MessageID", messageID));
        }

        private static int PointCount()
        {
            return int.Parse(DataCore.GetScalar("SELECT COUNT(*) FROM anesth_ekgwaveformpoints"));
        }

        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Makes the protected OnStart and OnStop callable from the tests.
        /// </summary>
        private class TestService : Service1
        {
            public void Start()
            {
                OnStart(new string[0]);
            }

            public void Stop()
            {
                OnStop();
            }
        }
    }
}
