/*
 * Windows service that, once a second, turns stored HL7 messages into parsed rows and splits EKG
 * waveform strings into one database row per sample. OnStart builds a MySQL connection string from
 * an XML file beside the executable and keeps it in a static field. It then starts a
 * System.Threading.Timer whose callback runs ParseHL7Data and then ParseEKGWaveformData. A static
 * lock lets only one tick work at a time, and ticks that arrive meanwhile return at once. OnStop
 * disposes the timer so no new ticks start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using Newtonsoft.Json;
using System.Xml;
using OpenDentBusiness;
using DataConnectionBase;
using System.Windows.Forms;

namespace TalroLio
{
    public class Service1 : ServiceBase
    {
        public Service1() {
            InitializeComponent();
        }

        private int eventId = 1;

        /// <summary>
        /// Values match the Win32 service state codes that SetServiceStatus expects in
        /// dwCurrentState.
        /// </summary>
        public enum ServiceState
        {
            SERVICE_STOPPED = 0x00000001,
            SERVICE_START_PENDING = 0x00000002,
            SERVICE_STOP_PENDING = 0x00000003,
            SERVICE_RUNNING = 0x00000004,
            SERVICE_CONTINUE_PENDING = 0x00000005,
            SERVICE_PAUSE_PENDING = 0x00000006,
            SERVICE_PAUSED = 0x00000007,
        }

        /// <summary>
        /// Sequential layout lines these seven int-sized fields up with the native SERVICE_STATUS
        /// structure passed by reference to SetServiceStatus.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ServiceStatus
        {
            public int dwServiceType;
            public ServiceState dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        };


        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);

        #region Data Members
        public static aaa_segment_msh_a[] ListMSH;
        private static string ODConnectionString;
        /// <summary>
        /// Written by GetAnestheticRecordNum and read by the EKG loop. Being static, it keeps the
        /// last value looked up across ticks.
        /// </summary>
        private static long anestheticRecordNum;
        private static List<aaa_hl7data> listaaa_hl7data;
        private static List<AnesthWaveformData> listAnesthWaveformData = new List<AnesthWaveformData>();

        private IContainer components = null;
        /// <summary>
        /// Held in a static field so the timer stays referenced for the life of the service and
        /// OnStop can dispose it.
        /// </summary>
        private static System.Threading.Timer timerParseHL7Data;
        private static readonly object parseLock = new object();
        #endregion Data Members

        #region Parse HL7 Data
        private static void ParseHL7Data(string ODConnectionString)
        {
            // Any exception ends the pass and is written to the event log; the next tick reloads
            // the list from the database.
            try
            {
                listaaa_hl7data = aaa_hl7datas.CreateObjects(ODConnectionString);

                for (int i = 0; i < listaaa_hl7data.Count; i++)
                {
                    //Parse HL7 messages into columns of new tables created for each segment for each message in the aaa_hl7data table
                    bool IsMessageParsed = aaa_hl7datas.ParseHL7Messages(listaaa_hl7data[i].HL7Message, listaaa_hl7data[i].MessageID, listaaa_hl7data[i].Processed, ODConnectionString);

                    //Update the aaa_hl7data record's processed status
                    string messageID = listaaa_hl7data[i].MessageID;
                    // Each message's status is written right after its parse. If message 3 of 5
                    // throws, messages 1 and 2 keep their new status, while 4 and 5 are untouched
                    // until a later pass.
                    AnesthVSDatas.SetHL7MessageStatus(messageID, IsMessageParsed, ODConnectionString);
                }
            }
            catch (Exception ex)
            {
                Globals.WriteToEventLog(ex.ToString(), EventLogEntryType.Error, 7001);
            }
        }
        #endregion Parse HL7 Data

        #region Parse EKG Waveform Data
        private static void ParseEKGWaveformData(string ODConnectionString)
        {
            // As a middle-tier client, the call is forwarded with the same argument through
            // Meth.GetVoid and nothing runs locally.
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), ODConnectionString);
                return;
            }

            // This local list hides the static field of the same name, and only the local is used
            // below.
            List<AnesthWaveformData> listAnesthWaveformData = AnesthWaveformDatas.CreateWaveformObjects(ODConnectionString);

            for (int i = 0; i < listAnesthWaveformData.Count; i++)
            {
                // Example: "12^^-5" splits into "12", "", "-5", giving points 12, 0 and -5. A
                // trailing '^' adds one more empty entry and so one more 0.
                string[] arrayEKGWaveformDatapoints = listAnesthWaveformData[i].EKGWaveform.Split('^');

                int ekgPoint = 0;
                string insertindb = string.Empty;

                // Looked up once per waveform row, before its points, so all points of one message
                // share the same record number.
                anestheticRecordNum = GetAnestheticRecordNum(ODConnectionString, listAnesthWaveformData[i].MessageID);

                foreach (var dataPoint in arrayEKGWaveformDatapoints)
                {
                    // Text that is not a whole number, such as "3.5", makes Convert.ToInt32 throw.
                    // That ends this pass, and the tick logs the exception.
                    if (dataPoint == string.Empty)
                    {
                        ekgPoint = 0;
                    }
                    else
                        ekgPoint = Convert.ToInt32(dataPoint);

                    // One statement is built per point, with each value passed through SOut before
                    // it goes into the text. MySQL's REPLACE deletes any row with the same primary
                    // or unique key before inserting, so a matching point is overwritten instead
                    // of failing as a duplicate.
                    insertindb = "REPLACE INTO anesth_ekgwaveformpoints(AnestheticRecordNum, EKGPoint, EKG_SampleRate, EKG_Res_Correction_Factor, VSTimeStamp, MessageID) VALUES(" +
                                        SOut.Long(anestheticRecordNum) + "," +
                                        SOut.Int(ekgPoint) + "," +
                                        "'" + SOut.String(listAnesthWaveformData[i].EKG_SampleRate.ToString()) + "'," +
                                        "'" + SOut.String(listAnesthWaveformData[i].EKG_Res_Correction_Factor.ToString()) + "'," +
                                        "'" + SOut.String(listAnesthWaveformData[i].VSTimeStamp) + "'," +
                                        "'" + SOut.String(listAnesthWaveformData[i].MessageID) + "')";

                    // A connection is opened and closed for every point, so a waveform of 500
                    // samples makes 500 open, execute and close cycles. The finally block closes
                    // it even when the statement throws.
                    MySql.Data.MySqlClient.MySqlConnection ExecuteCon = new MySql.Data.MySqlClient.MySqlConnection(ODConnectionString);

                    ExecuteCon.Open();
                    try
                    {
                        MySql.Data.MySqlClient.MySqlCommand comm = ExecuteCon.CreateCommand();
                        comm.CommandText = insertindb;
                        comm.ExecuteNonQuery();
                    }
                    finally
                    {
                        ExecuteCon.Close();
                    }
                }
            }
        }
        #endregion Parse EKG Waveform Data 

        #region Get AnestheticRecordNum from PID.3
        public static long GetAnestheticRecordNum(string ODConnectionString, string messageID)
        {
            // Same middle-tier forwarding as ParseEKGWaveformData, returning the server's value.
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), ODConnectionString, messageID);
            }

            string selectQuery = "SELECT PID_F3_C1 FROM aaa_segment_pid_a WHERE MessageID = '" + SOut.String(messageID) + "'";

            MySql.Data.MySqlClient.MySqlConnection sqlConnection = new MySql.Data.MySqlClient.MySqlConnection(ODConnectionString);
            sqlConnection.Open();
            try
            {
                MySql.Data.MySqlClient.MySqlCommand comm = sqlConnection.CreateCommand();
                comm.CommandText = selectQuery;
                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches, and Convert.ToInt64(null) gives 0. Text "1042" becomes 1042, while
                // DBNull or text that is not a whole number throws. The result is also stored in
                // the static field.
                anestheticRecordNum = Convert.ToInt64(comm.ExecuteScalar());
            }
            finally
            {
                sqlConnection.Close();
            }

            return anestheticRecordNum;
        }
        #endregion 

        #region Methods

        #region OnTimer
        /// <summary>
        /// Handler for the 60-second System.Timers.Timer created in OnStart. Its body is empty, so
        /// those ticks change nothing.
        /// </summary>
        public void OnTimer(object sender, ElapsedEventArgs args)
        {
            //do not do anything.
        }
        #endregion OnTimer

        #region OnStart
        protected override void OnStart(string[] args)
        {
            // Read before the parsing timer exists, because that timer fires at once and its ticks
            // read this static field. In the other order, the first ticks would get a null string.
            // A failure reading the config file propagates out of OnStart.
            ODConnectionString = GetODConnectionString();

            Globals.WriteToEventLog("TalroLio starting...", EventLogEntryType.Information, 7001);

            #region Status Pending
            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = Service1.ServiceState.SERVICE_START_PENDING;
            // Wait hint in milliseconds: the control manager allows 100 seconds before it expects
            // the next status update.
            serviceStatus.dwWaitHint = 100000;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);
            #endregion Status Pending

            Globals.WriteToEventLog("Inside OnStart method.", EventLogEntryType.Information, 7001);

            //Set up a timer that triggers every minute.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 60000; // 60 seconds
            timer.Elapsed += new ElapsedEventHandler(this.OnTimer);
            timer.Start();

            //Parse HL7 Data // See Timer callback below
            timerParseHL7Data = new System.Threading.Timer(new TimerCallback(timerParseHL7Data_Tick), null, 0, 1000);

            #region Status Running
            // RUNNING is reported only after the parsing timer is created. With due time 0 and
            // period 1000 ms, that timer is already ticking once a second.
            serviceStatus.dwCurrentState = Service1.ServiceState.SERVICE_RUNNING;
            SetServiceStatus(this.ServiceHandle, ref serviceStatus);
            #endregion Status Running

            Globals.WriteToEventLog("TalroLio starting...", EventLogEntryType.Information, 8001);
        }
        #endregion OnStart

        #region GetODConnectionString()
        /// <summary>
        /// Reads BelroVioConfig.xml from the executable's folder. Any element that is
        /// absent leaves its value empty, and the password is stored encrypted and decrypted
        /// through Crypto4.
        /// </summary>
        private string GetODConnectionString()
        {
            // StartupPath is the executable's folder, so the file is found there whatever the
            // working directory is.
            string configFolder = Application.StartupPath;
            string configFileName = @"BelroVioConfig.xml";

            string configFilePath = System.IO.Path.Combine(configFolder, configFileName);

            // Set up strings to hold ODServerName, ODDbName, MySQLRootUserName, MySQLRootPassword
            string formODServerName = string.Empty;
            string formODDbName = string.Empty;
            string formMySQLRootUserName = string.Empty;
            string formMySQLRootPassword = string.Empty;

            // Example: <ODServerName>db1</ODServerName> sets the server to "db1", and if an
            // element appears twice, the later value wins. A missing file makes XmlReader.Create
            // throw.
            using (XmlReader reader = XmlReader.Create(configFilePath))
            {
                while (reader.Read()) // reader.Read() makes an element into a start element node
                {
                    if (reader.IsStartElement()) // Check if the reader is in a start element node (this is true when an element is read--see line above)
                    {
                        switch (reader.Name)
                        {
                            case "ODServerName":
                                formODServerName = reader.ReadString();
                                break;
                            case "ODDbName":
                                formODDbName = reader.ReadString();
                                break;
                            case "MySQLRootUserName":
                                formMySQLRootUserName = reader.ReadString();
                                break;
                            case "MySQLRootPassword":
                                formMySQLRootPassword = reader.ReadString();
                                break;
                        }
                    }
                }
                reader.Close();
            }

            string decryptedPassword = BelroVio.Crypto4.Decrypt(formMySQLRootPassword);
            
            // Example: server db1, database od and decrypted password p give Server = 'db1';
            // Database = 'od'; Uid = root; Password = 'p'; SSLMode = Preferred. Preferred uses TLS
            // when the server offers it.
            string connectionString = @"Server = '" + formODServerName + @"'; Database = '" + formODDbName + @"'; Uid = root; Password = '" + decryptedPassword + @"'; SSLMode = Preferred";
            
            return connectionString;
        }
        #endregion GetODConnectionString()

        #region OnStop
        protected override void OnStop()
        {
            Globals.WriteToEventLog("Inside OnStop method.", EventLogEntryType.Information, 7001);
            // Dispose stops further ticks but does not wait for one already running, so a pass may
            // still finish after OnStop returns.
            timerParseHL7Data.Dispose();
        }
        #endregion OnStop

        #region OnContinue
        protected override void OnContinue()
        {
            Globals.WriteToEventLog("Inside OnContinue method.", EventLogEntryType.Information, 7001);
        }
        #endregion OnContinue

        #region Timer callback
        /// <summary>
        /// Runs on a thread-pool thread. System.Threading.Timer does not wait for the callback to
        /// return, so a tick that comes while the last pass still runs is skipped. An exception here
        /// would end the whole process, so the EKG pass logs its own, as ParseHL7Data does.
        /// </summary>
        private void timerParseHL7Data_Tick(object sender)
        {
            // TryEnter with no timeout returns false at once while the lock is held. Example: a
            // pass that starts at 0 s and takes 2.5 s makes the ticks at 1 s and 2 s return here,
            // and the tick at 3 s runs the next pass.
            if (!Monitor.TryEnter(parseLock))
            {
                return;
            }
            try
            {
                //Parse HL7 Data 
                ParseHL7Data(ODConnectionString);

                try
                {
                    ParseEKGWaveformData(ODConnectionString);
                }
                catch (Exception ex)
                {
                    Globals.WriteToEventLog(ex.ToString(), EventLogEntryType.Error, 7001);
                }
            }
            finally
            {
                // Released in finally, so the lock is freed on every path and later ticks are not
                // shut out.
                Monitor.Exit(parseLock);
            }
        }
        #endregion Timer callback

        #region Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose(bool disposing)

        #region InitializeComponent()
        /// <summary>
        /// ServiceName identifies this service to the control manager and has to match the name it
        /// was installed under.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "TalroLio";
        }
        #endregion InitializeComponent()

        #endregion Methods
    }
}
