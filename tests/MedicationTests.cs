/*
 * Tests for the medication inventory, the per-location count rows, intake, stock adjustment and
 * dose records, each on a fresh database holding one location named "Main". The helpers Med and
 * AddCount build inventory and count rows, and AddCount is shared with the pump tests. Most
 * assertions read back through the data layer, but some set or check columns with direct SQL. Two
 * helpers deal with side effects: ClosingMessageBoxes counts and closes the forms a call opens,
 * and SetServerTimeZone changes the MySQL server's global time zone for the intake test and then
 * restores it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using OpenDentBusiness;
using TalroLio;
using Xunit;

namespace Tests
{
    public class MedicationTests
    {
        /// <summary>
        /// Key of the "Main" location made in the constructor.
        /// </summary>
        private readonly long main;

        public MedicationTests()
        {
            TestDatabase.Create();
            main = LocationTests.AddLocation("Main");
        }

        /// <summary>
        /// An inventory row with the text columns filled and zero on hand.
        /// </summary>
        private static AnesthMedsInventory Med(string name)
        {
            return new AnesthMedsInventory { AnesthMedName = name, AnesthHowSupplied = "vial", QtyOnHand = "0", DEASchedule = "" };
        }

        /// <summary>
        /// Inserts a count row for one medication at one location and returns the object that was
        /// passed in.
        /// </summary>
        public static AnesthMedsInventoryCount AddCount(long anestheticMedNum, string name, string qtyOnHand, long locationNum, bool hidden = false)
        {
            AnesthMedsInventoryCount count = new AnesthMedsInventoryCount { AnestheticMedNum = anestheticMedNum, AnesthMedName = name, AnesthHowSupplied = "vial",
                QtyOnHand = qtyOnHand, LocationNum = locationNum, DEASchedule = "", Hidden = hidden };
            AnesthMeds.InsertCount(count);
            return count;
        }

        private static string Scalar(string command, string name)
        {
            return DataCore.GetScalar(command, new MySqlParameter("@name", name));
        }

        /// <summary>
        /// Runs the call and closes each message box it opens; gives how many were open.
        /// </summary>
        private static int ClosingMessageBoxes(Action call)
        {
            int shown = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a snapshot first, because closing a form changes OpenForms
                    // during the loop. Every form open at a tick is counted and closed.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown++;
                        form.Close();
                    }
                };
                timer.Start();
                call();
            }
            return shown;
        }

        [Fact]
        public void InventoryIsInsertedReadAndUpdated()
        {
            long propofol = AnesthMeds.Insert(Med("Propofol"));
            long sevoflurane = AnesthMeds.Insert(Med("Sevoflurane"));
            List<AnesthMedsInventory> meds = AnesthMeds.CreateObject();
            // Both listings of the inventory are in this order.
            Assert.Equal(new[] { "Propofol", "Sevoflurane" }, meds.Select(m => m.AnesthMedName));
            Assert.Equal("Sevoflurane", AnesthMeds.GetName(meds, sevoflurane));
            AnesthMedsInventory med = AnesthMeds.CreateObject(sevoflurane);
            med.AnesthHowSupplied = "250 mL bottle";
            // Update returns the number of rows written, 1 here.
            Assert.Equal(1, AnesthMeds.Update(med));
            Assert.Equal("250 mL bottle", AnesthMeds.GetAnesthHowSupplied("Sevoflurane"));
            Assert.Equal(propofol, AnesthMeds.GetPumpMedNum("Propofol"));
            AddCount(sevoflurane, "Sevoflurane", "12", main);
            // CreateObjects by name reads the quantity from the count row, not the inventory row,
            // which holds "0".
            Assert.Equal("12", AnesthMeds.CreateObjects("Sevoflurane").QtyOnHand);
        }

        [Fact]
        public void MedicationIsDeletedOnlyWhenNoDoseAndNoIntakeNamesIt()
        {
            long fentanyl = AnesthMeds.Insert(Med("Fentanyl"));
            long midazolam = AnesthMeds.Insert(Med("Midazolam"));
            long ketamine = AnesthMeds.Insert(Med("Ketamine"));
            // A dose names Fentanyl and an intake names Midazolam, while nothing names Ketamine.
            DataCore.NonQ("INSERT INTO anesthmedsgiven (AnesthMedName) VALUES ('Fentanyl')");
            DataCore.NonQ("INSERT INTO anesthmedsintake (AnesthMedName) VALUES ('Midazolam')");
            // The two named medications each show one form and stay. Ketamine shows none and is
            // the only one removed, as the final listing checks.
            Assert.Equal(1, ClosingMessageBoxes(() => AnesthMeds.DeleteObject(new AnesthMedsInventoryCount { AnestheticMedNum = fentanyl, AnesthMedName = "Fentanyl" })));
            Assert.Equal(1, ClosingMessageBoxes(() => AnesthMeds.DeleteObject(new AnesthMedsInventoryCount { AnestheticMedNum = midazolam, AnesthMedName = "Midazolam" })));
            Assert.Equal(0, ClosingMessageBoxes(() => AnesthMeds.DeleteObject(new AnesthMedsInventoryCount { AnestheticMedNum = ketamine, AnesthMedName = "Ketamine" })));
            Assert.Equal(new[] { "Fentanyl", "Midazolam" }, AnesthMeds.CreateObject().Select(m => m.AnesthMedName));
        }

        [Fact]
        public void CountsOfALocationKeepTheirHiddenFlag()
        {
            AnesthMedsInventoryCount propofol = AddCount(1, "Propofol", "20", main);
            AnesthMedsInventoryCount sevoflurane = AddCount(2, "Sevoflurane", "5", main, true);
            // With false, only the visible Propofol count is returned.
            List<AnesthMedsInventoryCount> visible = AnesthMeds.CreateCountObjects("Main", false);
            Assert.Equal(new[] { "Propofol" }, visible.Select(c => c.AnesthMedName));
            sevoflurane.QtyOnHand = "6";
            AnesthMeds.UpdateCount(sevoflurane);
            // With true, the result is the hidden Sevoflurane count alone, and UpdateCount has
            // stored its new quantity "6".
            AnesthMedsInventoryCount hidden = Assert.Single(AnesthMeds.CreateCountObjects("Main", true));
            Assert.True(hidden.Hidden);
            Assert.Equal("6", hidden.QtyOnHand);
            AnesthMeds.UpdateAsEmergencyMed(propofol, true);
            Assert.True(AnesthMeds.CreateCountObjects("Main", false)[0].IsEmergencyMed);
            // The compare-and-update writes flags that alone changed.
            AnesthMedsInventoryCount flagged = hidden.Copy();
            flagged.IsPumpMed = true;
            TestDatabase.UpdateFromOld("AnesthMedsInventoryCountCrud", flagged, hidden);
            Assert.True(AnesthMeds.CreateCountObjects("Main", true)[0].IsPumpMed);
            // The three GetQtyOnHand overloads: the list one returns the text of the matching
            // medication number, and the two taking a location return the number.
            Assert.Equal("20", AnesthMeds.GetQtyOnHand(visible, 1));
            Assert.Equal(20, AnesthMeds.GetQtyOnHand(main, "Propofol"));
            Assert.Equal(6, AnesthMeds.GetQtyOnHand("Sevoflurane", main));
            // Both overloads give 1, Propofol's medication number at Main.
            Assert.Equal(1, AnesthMeds.GetAnesthMedNum("Main"));
            Assert.Equal(1, AnesthMeds.GetAnesthMedNum(main));
            Assert.Equal(2, AnesthMeds.GetAnesthMedNumber("Sevoflurane"));
            Assert.Equal(main, AnesthMeds.GetMedLocationNum("Sevoflurane"));
            Assert.Equal("Main", AnesthMeds.GetLocationName("Sevoflurane"));
            Assert.Equal("Main", AnesthMeds.GetLocationName(main));
            // DilutionFactor is set by SQL because no helper here writes it.
            DataCore.NonQ("UPDATE anesthmedsinventorycount SET DilutionFactor = 10 WHERE AnesthMedName = 'Propofol'");
            Assert.Equal(10, AnesthMeds.GetDilutionFactor("Propofol"));
        }

        [Fact]
        public void ShowHiddenAnswersTheStoredFlag()
        {
            LocationTests.AddLocation("Annex");
            // Only Main has the flag stored. The parameterless ShowHiddenMeds is true with it set.
            DataCore.NonQ("UPDATE anesthlocation SET ShowHiddenMeds = 1 WHERE LocationName = 'Main'");
            Assert.True(AnesthMeds.ShowHidden("Main"));
            Assert.False(AnesthMeds.ShowHidden("Annex"));
            Assert.True(AnesthMeds.ShowHiddenMeds());
        }

        [Fact]
        public void IntakeAddsToTheCountAndIsStampedWithTheServersTime()
        {
            // An afternoon on the server's clock, where a 12-hour stamp would be twelve hours early.
            int offset = (15 - DateTime.UtcNow.Hour + 24) % 24;
            SetServerTimeZone((offset > 12 ? offset - 24 : offset).ToString("+00;-00") + ":00");
            try
            {
                // The final true makes the new count row hidden, as the next line checks.
                AnesthMeds.InsertMed_Intake(3, "Propofol", "vial", "Main", 15, "Acme", "I1", "L1", "2027-01", "", false, false, false, false, true);
                Assert.Equal("1", Scalar("SELECT Hidden FROM anesthmedsinventorycount WHERE AnesthMedName = @name", "Propofol"));
                // A second intake of the same medication adds 20 to the existing row, giving 15 +
                // 20 = 35; it leaves one count row and two intake rows.
                AnesthMeds.InsertMed_Intake(3, "Propofol", "vial", "Main", 20, "Acme", "I2", "L2", "2027-02", "", false, false, false, false, false);
                Assert.Equal(35, AnesthMeds.GetQtyOnHand(main, "Propofol"));
                Assert.Equal("1", Scalar("SELECT COUNT(*) FROM anesthmedsinventorycount WHERE AnesthMedName = @name", "Propofol"));
                Assert.Equal("2", Scalar("SELECT COUNT(*) FROM anesthmedsintake WHERE AnesthMedName = @name", "Propofol"));
                // The stored intake stamp must fall within five minutes before the current time
                // given by MiscData.GetNowDateTime.
                TimeSpan late = MiscData.GetNowDateTime() - DateTime.Parse(AnesthMeds.GetMedIntake("Propofol", main));
                Assert.InRange(late.TotalMinutes, 0, 5);
            }
            finally
            {
                // The zone is global to the server, so it is put back even when an assertion
                // fails.
                SetServerTimeZone("SYSTEM");
            }
        }

        private static void SetServerTimeZone(string zone)
        {
            DataCore.NonQ("SET GLOBAL time_zone = @zone", new MySqlParameter("@zone", zone));
            // A global time_zone only reaches sessions opened after it is set, so pooled
            // connections are dropped to make the next query use the new zone.
            MySqlConnection.ClearAllPools();
        }

        [Fact]
        public void AdjustmentLandsOnTheMedicationsOwnCount()
        {
            AddCount(1, "Propofol", "20", main);
            AddCount(2, "Sevoflurane", "5", main);
            // Sevoflurane goes from 5 to 8, a change of 3, and Propofol's row stays at 20.
            AnesthMeds.UpdateAnesthMedInvAdj("Sevoflurane", 3, 5);
            Assert.Equal(8, AnesthMeds.GetQtyOnHand(main, "Sevoflurane"));
            Assert.Equal(20, AnesthMeds.GetQtyOnHand(main, "Propofol"));
        }

        [Fact]
        public void DoseChangedAndRemovedLeavesTheStockRight()
        {
            AddCount(1, "Fentanyl", "100", main);
            // For record 5, 8 given and 2 wasted take 10 from 100, leaving 90.
            AnesthMeds.InsertAnesthMedDose("Fentanyl", main, 0, 8, 2, 0, 5, 1, false);
            Assert.Equal(90, AnesthMeds.GetQtyOnHand("Fentanyl", main));
            DataRow dose = AnesthMeds.GetAnesthMedsTable(5).Rows[0];
            long doseNum = Convert.ToInt64(dose["AnestheticMedNum"]);
            // The dose row keeps the stock as it stood before the dose.
            Assert.Equal("100", dose["QtyOnHandOld"].ToString());
            Assert.Equal(8, AnesthMeds.GetQtyGiven("Fentanyl", dose["DoseTimeStamp"].ToString(), doseNum));
            // Changing the dose to 5 given and 1 wasted recomputes the stock from 100, giving 100
            // - 6 = 94.
            AnesthMeds.UpdateAnesthMedDose("", "Fentanyl", main, 5, 1, dose["DoseTimeStamp"].ToString(), doseNum, 5);
            Assert.Equal(94, AnesthMeds.GetQtyOnHand("Fentanyl", main));
            Assert.Equal(1, AnesthMeds.GetQtyWasted("Fentanyl", "", doseNum));
            Assert.Equal("5", AnesthMeds.GetQtyGiven("Fentanyl", 5));
            Assert.Equal("1", AnesthMeds.GetQtyWasted("Fentanyl", 5));
            string timeStamp = AnesthMeds.GetAnesthMedsTable(5).Rows[0]["DoseTimeStamp"].ToString();
            // Deleting the dose returns its 6 to stock, back to 100, and removes the row.
            AnesthMeds.DeleteAnesthMedDose("Fentanyl", main, 1, 5, 1, timeStamp, 5);
            Assert.Equal(100, AnesthMeds.GetQtyOnHand("Fentanyl", main));
            Assert.Equal(0, AnesthMeds.GetAnesthMedsTable(5).Rows.Count);
        }

        [Fact]
        public void DeleteAnesthMedsGivenRemovesThatDoseAlone()
        {
            AddCount(1, "Fentanyl", "100", main);
            AddCount(2, "Midazolam", "10", main);
            AnesthMeds.InsertAnesthMedDose("Fentanyl", main, 0, 8, 0, 0, 5, 1, false);
            AnesthMeds.InsertAnesthMedDose("Midazolam", main, 0, 2, 0, 0, 5, 2, false);
            string timeStamp = Scalar("SELECT DoseTimeStamp FROM anesthmedsgiven WHERE AnesthMedName = @name", "Fentanyl");
            // Only the Fentanyl dose is removed, and its 8 returns to stock; the Midazolam dose on
            // the same record stays.
            AnesthMeds.DeleteAnesthMedsGiven("Fentanyl", main, 8, 0, timeStamp, 5);
            Assert.Equal(100, AnesthMeds.GetQtyOnHand("Fentanyl", main));
            Assert.Equal("Midazolam", Assert.Single(AnesthMeds.GetAnesthMedsTable(5).Select())["AnesthMedName"]);
        }

        [Fact]
        public void TimeTypeFollowsTheTimeStandardFlag()
        {
            // With no preference row, the time type is military.
            Assert.Equal("TimeMilitary", AnesthPrefs.GetTimeType());
            DataCore.NonQ("INSERT INTO anesthpreference (TimeStandard) VALUES (1)");
            Assert.Equal("TimeStandard", AnesthPrefs.GetTimeType());
        }
    }
}
