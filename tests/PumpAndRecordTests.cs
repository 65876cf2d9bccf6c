/*
 * Tests for infusion pump settings and doses, loading and bolus doses, inhaled-agent doses,
 * anesthetic record data and quick buttons, each on a fresh database with a "Main" location. Call
 * invokes AnesthMeds methods with long parameter lists by naming only the arguments that matter,
 * and Doses reads one column of every given-dose row in key order. Several assertions read the
 * database directly with SQL instead of going through the data layer.
 */
using System;
using System.Linq;
using System.Reflection;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using TalroLio;
using Xunit;

namespace Tests
{
    public class PumpAndRecordTests
    {
        /// <summary>
        /// The concentration is part of the medication name, and the conversion factor is read from
        /// it.
        /// </summary>
        private const string Propofol = "Propofol 10 mg/mL";
        private readonly long main;

        public PumpAndRecordTests()
        {
            TestDatabase.Create();
            main = LocationTests.AddLocation("Main");
        }

        /// <summary>
        /// Calls a method of AnesthMeds by name, each argument empty but those that the object names.
        /// </summary>
        private static object Call(string methodName, object arguments)
        {
            MethodInfo method = typeof(AnesthMeds).GetMethod(methodName);
            object[] values = method.GetParameters().Select(p =>
                arguments.GetType().GetProperty(p.Name)?.GetValue(arguments)
                ?? (p.ParameterType == typeof(string) ? "" : Activator.CreateInstance(p.ParameterType))).ToArray();
            return method.Invoke(null, values);
        }

        private static string[] Doses(string column)
        {
            // The column name is pasted into the query, so only fixed names are passed.
            return DataCore.GetTable("SELECT " + column + " FROM anesthmedsgiven ORDER BY AnestheticMedNum").Select().Select(r => r[0].ToString()).ToArray();
        }

        [Fact]
        public void TwoPumpsOnOneRecordKeepTheirOwnSettings()
        {
            AnesthMeds.InsertPumpParams(5, Propofol, 2, "2", "10:00", true, 1);
            AnesthMeds.InsertPumpParams(5, "Remifentanil 50 mcg/mL", 1, "1", "10:05", false, 2);
            AnesthMeds.InsertPumpParams(5, "Ketamine 10 mg/mL", 1, "1", "10:10", false, 3);
            // The pump's medication name is the part of the stored name before the concentration.
            Assert.Equal("Propofol", AnesthMeds.GetPumpMedName(5, 1));
            Assert.Equal("Remifentanil", AnesthMeds.GetPumpMedName(5, 2));
            // The final flag given at insert sets whether a pump is running.
            Assert.True(AnesthMeds.IsRunning(5, 1));
            Assert.False(AnesthMeds.IsRunning(5, 2));
            AnesthMeds.SetPumpStatus(5, 2, true);
            Assert.True(AnesthMeds.GetPumpStatus(5, 2));
            // Only pump 1 gets an end time; pump 2's stays "".
            AnesthMeds.UpdatePumpEndTime(5, 1);
            Assert.NotEqual("", AnesthMeds.GetPumpEndTime(5, 1));
            Assert.Equal("", AnesthMeds.GetPumpEndTime(5, 2));
            // The four-argument overload sets the end time and stops the pump, and the longer
            // overload two lines down also replaces the start time.
            AnesthMeds.UpdatePumpParams(5, 2, "11:00", false);
            Assert.Equal("11:00", AnesthMeds.GetPumpEndTime(5, 2));
            Assert.False(AnesthMeds.IsRunning(5, 2));
            AnesthMeds.UpdatePumpParams(5, 3, "Ketamine 10 mg/mL", 1, "1", "10:15", "10:45", true);
            Assert.Equal("10:15", AnesthMeds.GetPumpStartTime(5, 3));
            Assert.Equal(3, AnesthMeds.GetPumpsTable(5).Rows.Count);
            // Deleting pumps 1 and 2 leaves only pump 3, and the overload taking a dose object
            // then removes that one too.
            AnesthMeds.DeletePumpParams(5, 1);
            AnesthMeds.DeletePumpDose(5, 2);
            Assert.Equal("3", Assert.Single(AnesthMeds.GetAnesthPumpsTable(5).Select())["PumpNum"].ToString());
            AnesthMeds.DeletePumpDose(5, new AnesthMedsGiven { PumpNum = 3 });
            Assert.Empty(AnesthMeds.GetPumpsTable(5).Select());
        }

        [Fact]
        public void PumpAndLoadingDosesFollowTheirRules()
        {
            MedicationTests.AddCount(1, Propofol, "100", main);
            // The record's patient weight, 70, is stored for the pump dose that follows.
            DataCore.NonQ("INSERT INTO anestheticdata (AnestheticRecordNum, PatWgt) VALUES (5, '70')");
            AnesthMeds.InsertPumpDose(Propofol, main, 1, 100, 0, 2, "2", 0, 0, 5, 0, false, "2026-12-13 10:00:00", "2026-12-13 11:30:00");
            // The pump dose takes 21 from the stock of 100, and the loading dose then takes 5
            // more, leaving 74.
            Assert.Equal(79, AnesthMeds.GetQtyOnHand(Propofol, main));
            AnesthMeds.InsertLoadingDose(Propofol, main, 1, 79, 0, 50, "", 0, 0, 5, 1, false, "2026-12-13 10:00:00", "", 30);
            Assert.Equal(74, AnesthMeds.GetQtyOnHand(Propofol, main));
            AnesthMeds.InsertAnesthMedDose(Propofol, main, 0, 15, 0, 0, 5, 1, false);
            AnesthMeds.InsertAnesthMedDose(Propofol, main, 0, 10, 0, 0, 6, 1, false);
            // Rows in key order: the pump dose, the loading dose, then the two boluses on records
            // 5 and 6.
            Assert.Equal(new[] { "21", "5", "15", "10" }, Doses("QtyGiven"));
            // Both rows for pump 1 become 30, while the bolus rows keep their amounts.
            AnesthMeds.UpdatePumpMedDose(Propofol, 1, 1, "30", "3", "12:00", 5);
            Assert.Equal(new[] { "30", "30", "15", "10" }, Doses("QtyGiven"));
            // Together these remove the two pump-1 rows, the second by the key that comes first
            // after the first call, leaving only the boluses.
            AnesthMeds.DeletePumpDoses(5, 1);
            AnesthMeds.DeletePumpMedDose(Convert.ToInt64(Doses("AnestheticMedNum")[0]));
            Assert.Equal(new[] { "15", "10" }, Doses("QtyGiven"));
        }

        [Fact]
        public void NameWithoutAFactorThrows()
        {
            Assert.Equal(10, AnesthMeds.GetConverstionFactor(Propofol));
            // Without the concentration in the name, no factor can be read and the call throws.
            Assert.Throws<IndexOutOfRangeException>(() => AnesthMeds.GetConverstionFactor("Propofol"));
        }

        [Fact]
        public void InhaledAgentDosesAreInsertedUpdatedAndDeleted()
        {
            long sevoflurane = AnesthMeds.Insert(new AnesthMedsInventory { AnesthMedName = "Sevoflurane", AnesthHowSupplied = "", QtyOnHand = "0", DEASchedule = "", IsInhalAgent = true });
            Assert.Equal(sevoflurane, AnesthMeds.GetInhalAgentNum("Sevoflurane"));
            AnesthMeds.InsertInhalAgentDose("Sevoflurane", "2", "O2", "3", 5);
            AnesthMeds.InsertInhalAgentDose("Sevoflurane", "1.5", "N2O", "2", 5);
            long[] doses = DataCore.GetTable("SELECT InhalAgentNum FROM anesthinhalagentsgiven ORDER BY InhalAgentNum").Select().Select(r => Convert.ToInt64(r[0])).ToArray();
            // The first dose becomes 2.5 with 4 of O2, and the second is deleted, leaving one row.
            AnesthMeds.UpdateInhalAgentDose("Sevoflurane", "2.5", "O2", "4", "20261213100000", doses[0], 5);
            AnesthMeds.DeleteInhalAgentDose(doses[1]);
            Assert.Equal(new object[] { "2.5", "4" }, Assert.Single(DataCore.GetTable("SELECT QtyGiven, QtyO2N2OGiven FROM anesthinhalagentsgiven").Select()).ItemArray);
        }

        [Fact]
        public void RecordDataInsertedThenUpdatedReadsBack()
        {
            DataCore.NonQ("INSERT INTO anestheticrecord (AnestheticRecordNum, LocationNum) VALUES (5, @LocationNum)", new MySqlParameter("@LocationNum", main));
            Assert.Equal(main, AnestheticRecords.GetLocationNum(5));
            Assert.Equal(5, AnestheticRecords.GetRecordNum(5));
            // A record number with no row gives 0.
            Assert.Equal(0, AnestheticRecords.GetRecordNum(6));
            // A weight of 154 with the pounds flag set reads back as 154 / 2.2046, about 69.85 kg.
            Call("InsertAnesth_Data", new { anestheticRecordNum = 5L, anesthetist = "Dr. A", PatWgt = 154L, WgtUnitsLbs = 1L });
            Assert.Equal(154 / 2.2046, AnestheticRecords.GetPatWgtKgs(5), 6);
            // Here the weight is given as text "70" with no pounds flag set, so it reads back as
            // 70 kg.
            Call("UpdateAnesth_Data", new { anestheticRecordNum = 5L, anesthetist = "Dr. B", Mallampati = "II", PatWgt = "70", Complications = 1L });
            Assert.Equal(70, AnestheticRecords.GetPatWgtKgs(5));
            AnesthMeds.UpdateAnesth_Data_Keypad(5, "08:00", "09:00", "08:10", "08:50", "08:05", "08:55");
            AnesthMeds.UpdateVSMData(5, "VSM1", "SN-1");
            AnesthMeds.UpdateSig(5, "signed");
            // The values are compared as text: the first and last keypad times land in AnesthOpen
            // and ThroatPackOut, and Complications reads "1".
            Assert.Equal(new object[] { "Dr. B", "II", "1", "08:00", "08:55", "VSM1", "signed" }, DataCore.GetTable(
                "SELECT Anesthetist, Mallampati, Complications, AnesthOpen, ThroatPackOut, VSMName, Signature FROM anestheticdata").Rows[0].ItemArray.Select(v => v.ToString()).ToArray<object>());
        }

        [Fact]
        public void QuickButtonsGiveTheirLocationsMedicationAndDose()
        {
            // Button 3 is set for two locations, so each lookup takes the button number, then the
            // location.
            DataCore.NonQ("INSERT INTO anesthquickbuttons (LocationNum, QuickButton3, Dose3) VALUES (1, 'Fentanyl', 50), (2, 'Midazolam', 2)");
            Assert.Equal("Midazolam", AnesthMeds.GetAnesthMedName(3, 2));
            Assert.Equal(50, AnesthMeds.GetAnesthMedDose(3, 1));
        }
    }
}
