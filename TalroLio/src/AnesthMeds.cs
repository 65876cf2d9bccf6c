/*
 * Reads and writes the data behind an anesthesia module: the medication catalog, per-location
 * stock counts, intake of new stock, doses given by hand or by pump, inhaled agent doses, pump
 * settings and the anesthetic record's form data. Most public methods first check for the Middle
 * Tier client role; there they pass the call and its arguments to the server through Meth and
 * return what it sends back. Elsewhere they build SQL and run it through DataCore or the Crud
 * classes. Stock lives in QtyOnHand of anesthmedsinventorycount, per medicine and location, and
 * each dose insert, edit or delete reads it, recomputes it and writes it back. Name lookups mostly
 * go through GetAnesthMedNumber, and pump quantities come from CalculateTotalPumpDose and
 * CalculateTotalLoadingDose.
 */
using CodeBase;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using TalroLio.Crud;
using OpenDentBusiness;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace TalroLio
{
    /// <summary>
    /// Every member is static, so the class is used without instances and any state it keeps is
    /// shared by the whole process.
    /// </summary>
    public class AnesthMeds
    {
        /// <summary>
        /// Static fields, so a value stored here is seen by every caller in the process, not per
        /// form or per call.
        /// </summary>
        public static AnesthMedsInventory anesthMeds;
        public static List<AnesthMedsInventory> Listt;

        /// <summary>
        /// Typed as object, and its setter is internal, so only code in this assembly can assign
        /// it.
        /// </summary>
        public static object AnesthMedsInventoryCount { get; internal set; }

        ///<summary></summary>
        public static List<AnesthMedsInventory> CreateObject()
        {
            // On a Middle Tier client the method runs no SQL of its own. Meth sends the call with
            // the same arguments to the server, which runs this method with direct database access
            // and returns the list. The code below the check runs only where the database is
            // reached directly. The same pattern opens most methods in this class, so a new
            // parameter has to be added both to the signature and to the Meth call.
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<List<AnesthMedsInventory>>(MethodBase.GetCurrentMethod());
            }

            // Returns every catalog row, with no filter and no ORDER BY, so the order is whatever
            // the database returns.
            string command = "SELECT * FROM anesthmedsinventory";
            return AnesthMedsInventoryCrud.SelectMany(command);
        }

        ///<summary>Returns a new AnesthMedsInventory object.</summary>
        public static AnesthMedsInventory CreateObject(long AnestheticMedNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<AnesthMedsInventory>(MethodBase.GetCurrentMethod(), AnestheticMedNum);
            }

            // The key is written through SOut.Long, so it appears in the SQL as a bare number
            // without quotes.
            string command = "SELECT * FROM anesthmedsinventory WHERE AnestheticMedNum = " + SOut.Long(AnestheticMedNum);
            return AnesthMedsInventoryCrud.SelectOne(command);
        }

        ///<summary></summary>
        public static AnesthMedsInventory CreateObjects(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<AnesthMedsInventory>(MethodBase.GetCurrentMethod(), anesthMedName);
            }

            string command = "SELECT * FROM anesthmedsinventorycount WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "'";
            return AnesthMedsInventoryCrud.SelectOne(command);
        }

        ///<summary></summary>
        public static List<AnesthMedsInventoryCount> CreateCountObjects(string locationName, bool IsHidden)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<List<AnesthMedsInventoryCount>>(MethodBase.GetCurrentMethod(), locationName, IsHidden);
            }

            // The caller passes a location name. It is turned into a LocationNum first, and the
            // count rows are then filtered by that number and by the hidden flag, and sorted by
            // medicine name so the list comes back alphabetical.
            long locationNum = AnesthLocations.GetLocationNumByLocationName(locationName);
            string command = "SELECT * FROM anesthmedsinventorycount WHERE LocationNum = '" + SOut.Long(locationNum) + "' AND HIDDEN = '" + SOut.Bool(IsHidden) + "' ORDER BY AnesthMedName";

            return AnesthMedsInventoryCountCrud.SelectMany(command);
        }


        ///<summary></summary>
        public static List<AnesthLocation> CreateObjects()
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<List<AnesthLocation>>(MethodBase.GetCurrentMethod());
            }

            // Returns every anesthesia location row, unfiltered.
            string command = "SELECT * FROM anesthlocation";
            return AnesthLocationCrud.SelectMany(command);
        }


        /// <summary>
        /// Has no role check of its own. The role check happens in GetAnesthPumpsTable, which this
        /// simply calls.
        /// </summary>
        public static System.Data.DataTable GetPumpsTable(long anestheticRecordNum)
        {
            DataTable table = GetAnesthPumpsTable(anestheticRecordNum);

            return table;
        }

        ///<summary></summary>
        public static DataTable GetAnesthPumpsTable(long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetTable(MethodBase.GetCurrentMethod(), anestheticRecordNum);
            }

            // All pump rows for one anesthetic record, returned as a raw DataTable and not mapped
            // to objects.
            string command = "SELECT * FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);
            DataTable table = DataCore.GetTable(command);
            return table;
        }

        ///<summary></summary>
        public static DataTable GetAnesthMedsTable(long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetTable(MethodBase.GetCurrentMethod(), anestheticRecordNum);
            }

            // The IsPumpMed = '0' condition keeps pump doses out, so this table holds only doses
            // entered by hand for the record.
            string command = "SELECT * FROM anesthmedsgiven WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND IsPumpMed = '0'";

            DataTable table = DataCore.GetTable(command);

            return table;
        }


        ///<summary>Inserts one AnesthMedsInventory into the database.  Returns the new priKey.</summary>
        public static long Insert(AnesthMedsInventory med)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                // On the client, the long the server returns is written into the object's
                // AnestheticMedNum, so the caller's object carries the server's key as well as
                // getting it as the return value.
                med.AnestheticMedNum = Meth.GetLong(MethodBase.GetCurrentMethod(), med);

                return med.AnestheticMedNum;
            }
            return AnesthMedsInventoryCrud.Insert(med);
        }


        ///<summary>Inserts one AnesthMedsInventory into the database.  Returns the new priKey.</summary>
        public static long InsertCount(AnesthMedsInventoryCount medCount)
        {
            // Same pattern as Insert, for a stock count row: the returned key is stored on the
            // count object's AnestheticMedNum.
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                medCount.AnestheticMedNum = Meth.GetLong(MethodBase.GetCurrentMethod(), medCount);

                return medCount.AnestheticMedNum;
            }
            return AnesthMedsInventoryCountCrud.Insert(medCount);
        }


        ///<summary>Updates one AnesthMedsInventory in the database.</summary>
        public static long Update(AnesthMedsInventory med)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                // Mirrors Insert. Whatever long the server returns is written into
                // AnestheticMedNum and then returned.
                med.AnestheticMedNum = Meth.GetLong(MethodBase.GetCurrentMethod(), med);

                return med.AnestheticMedNum;
            }
            return AnesthMedsInventoryCrud.Update(med);
        }


        ///<summary>Updates one AnesthMedsInventory in the database.</summary>
        public static long UpdateCount(AnesthMedsInventoryCount medCount)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                medCount.AnestheticMedNum = Meth.GetLong(MethodBase.GetCurrentMethod(), medCount);

                return medCount.AnestheticMedNum;
            }
            return AnesthMedsInventoryCountCrud.Update(medCount);
        }

        ///<summary>Updates one AnesthMedsInventory in the database.</summary>
        public static long UpdateAsEmergencyMed(AnesthMedsInventoryCount medCount, bool IsEmergencyMed)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                // The emergency flag travels as a separate argument, and the Crud method decides
                // how to write it. Both values are forwarded to the server unchanged.
                medCount.AnestheticMedNum = Meth.GetLong(MethodBase.GetCurrentMethod(), medCount, IsEmergencyMed);

                return medCount.AnestheticMedNum;
            }
            return AnesthMedsInventoryCountCrud.UpdateAsEmergencyMed(medCount, IsEmergencyMed);
        }

        ///<summary>Deletes one AnesthMedsInventory from the database.</summary>
        public static void DeleteObject(AnesthMedsInventoryCount med)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), med);
                return;
            }
            // A medicine can be deleted only when its name is found in neither the doses-given
            // table nor the intake table. The doses-given table is checked first and the intake
            // table only after it. For each query, an empty string from GetScalar is taken to mean
            // that no row uses the name.
            string command = "SELECT * FROM anesthmedsgiven WHERE AnesthMedName = '" + SOut.String(med.AnesthMedName) + "'";
            string result = SIn.String(DataCore.GetScalar(command));
            if (result == "")
            {
                string command2 = "SELECT * FROM anesthmedsintake WHERE AnesthMedName = '" + SOut.String(med.AnesthMedName) + "'";
                string result2 = SIn.String(DataCore.GetScalar(command2));
                if (result2 == "")
                {
                    // The catalog row is deleted through AnesthMedsInventoryCrud, using the
                    // AnestheticMedNum held on the count object that was passed in.
                    AnesthMedsInventoryCrud.Delete(med.AnestheticMedNum);
                }
                else
                {
                    // The message box appears on the machine that runs this branch. The \r in the
                    // text splits the message onto two lines.
                    MessageBox.Show("Anesthetic Medication has already been taken into\rInventory. Not allowed to delete.", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                // Reached when a given dose already names this medicine. No row is deleted.
                ODMessageBox.Show("Anesthetic Medication is already in use.\rNot allowed to delete.", "",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }





        /// <summary>
        /// Works only on the list in memory and never touches the database. It returns the name of
        /// the first entry whose AnestheticMedNum matches, or "" when none matches or the list is
        /// empty. A null list throws NullReferenceException.
        /// </summary>
        public static string GetName(List<AnesthMedsInventory> listAnesthMedInventory, long anestheticMedNum)
        {
            for (int i = 0; i < listAnesthMedInventory.Count; i++)
            {
                if (listAnesthMedInventory[i].AnestheticMedNum == anestheticMedNum)
                {
                    return listAnesthMedInventory[i].AnesthMedName;
                }
            }
            return "";
        }

        /// <summary>
        /// Same linear scan as GetName, but over count objects. It returns the stored QtyOnHand as
        /// it is, or "" when nothing matches.
        /// </summary>
        public static string GetQtyOnHand(List<AnesthMedsInventoryCount> listAnesthMedInventory, long anestheticMedNum)
        {
            for (int i = 0; i < listAnesthMedInventory.Count; i++)
            {
                if (listAnesthMedInventory[i].AnestheticMedNum == anestheticMedNum)
                {
                    return listAnesthMedInventory[i].QtyOnHand;
                }
            }
            return "";
        }

        public static double GetQtyOnHand(long locationNum, string anesthMedName)
        {
            string command = "SELECT QtyOnHand FROM anesthmedsinventorycount WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND LocationNum = " + SOut.Long(locationNum);
            return Convert.ToDouble(DataCore.GetScalar(command));
        }

        ///<summary></summary>
        public static long InsertAnesth_Data(long anestheticRecordNum, string anestheticOpen, string anestheticClose, string surgOpen, string surgClose, string anesthetist, string surgeon,
    string asst, string asst2, string circulator, string VSMName, string VSMSerNum, string ASA, string ASA_EModifier, string O2LMin, string N2OLMin, long RteNasCan, long RteNasHood,
    long RteMask, long RteTrach, long RteETT, long ETTSize, string VentOn, string VentOff, long ETTOral,
    long ETTNasal, long IsAdult, long IsPedo, long IsGA, long IsRapidSequence, string Blade, string BladeSize, long IsCuffedETT, long CuffVol, long IsEndoscopic,
    long Cricoid, long Stylus, long BSAR, long BSAL, long MedRouteIVCath, long MedRouteIVButtFly, long MedRouteIM, long MedRoutePO, long MedRouteNasal, long MedRouteRectal, string IVSite,
    string IVGauge, long IVSideR, long IVSideL, string IVAtt, string IVF, long IVFVol, long MonBP, long MonSpO2, long MonEtCO2, long MonTemp, long MonPrecordial, long MonEKG, string Notes,
    long PatWgt, long WgtUnitsLbs, long WgtUnitsKgs, long PatHgt, string EscortName, string EscortCellNum, string EscortRel, string NPOTime, long HgtUnitsIn, long HgtUnitsCm, string Signature, bool SigIsTopaz,
    string ThroatPackInTime, string ThroatPackOutTime, bool complications, bool hasCoded, string CodeStartTime, string CodeEndTime)
        {
            // All seventy-odd arguments are forwarded in the same order as the signature. Any
            // parameter added to the signature has to be added here too, or the server receives a
            // mismatched argument list.
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anestheticRecordNum, anestheticOpen, anestheticClose, surgOpen, surgClose, anesthetist, surgeon,
    asst, asst2, circulator, VSMName, VSMSerNum, ASA, ASA_EModifier, O2LMin, N2OLMin, RteNasCan, RteNasHood,
    RteMask, RteTrach, RteETT, ETTSize, VentOn, VentOff, ETTOral,
    ETTNasal, IsAdult, IsPedo, IsGA, IsRapidSequence, Blade, BladeSize, IsCuffedETT, CuffVol, IsEndoscopic,
    Cricoid, Stylus, BSAR, BSAL, MedRouteIVCath, MedRouteIVButtFly, MedRouteIM, MedRoutePO, MedRouteNasal, MedRouteRectal, IVSite,
    IVGauge, IVSideR, IVSideL, IVAtt, IVF, IVFVol, MonBP, MonSpO2, MonEtCO2, MonTemp, MonPrecordial, MonEKG, Notes,
    PatWgt, WgtUnitsLbs, WgtUnitsKgs, PatHgt, EscortName, EscortCellNum, EscortRel, NPOTime, HgtUnitsIn, HgtUnitsCm, Signature, SigIsTopaz,
    ThroatPackInTime, ThroatPackOutTime, complications, hasCoded, CodeStartTime, CodeEndTime);
            }

            long AnesthLocationNum = AnestheticRecords.GetLocationNum(anestheticRecordNum);
            // The column list and the VALUES list are matched by position only. Adding, removing
            // or reordering a column means changing both lists, and the signature and the Meth
            // call as well. Strings go in single quotes, numeric flags and sizes go through
            // SOut.Long, and the booleans SigIsTopaz, complications and hasCoded go through
            // SOut.Bool.
            string command = "INSERT INTO anestheticdata (AnestheticRecordNum,AnesthOpen,AnesthClose,SurgOpen,SurgClose,Anesthetist,Surgeon,Asst,Asst2,Circulator,VSMName,VSMSerNum,ASA,ASA_EModifier,O2LMin,N2OLMin,RteNasCan,RteNasHood,RteMask,RteTrach,RteETT,ETTSize,VentOn,VentOff,ETTOral,ETTNasal,IsAdult,IsPedo,IsGA,IsRapidSequence,Blade,BladeSize,IsCuffedETT,CuffVol,IsEndoscopic,Cricoid,Stylus,BSAR,BSAL,MedRouteIVCath,MedRouteIVButtFly,MedRouteIM,MedRoutePO,MedRouteNasal,MedRouteRectal,IVSite,IVGauge,IVSideR,IVSideL,IVAtt,IVF,IVFVol,MonBP,MonSpO2,MonEtCO2,MonTemp,MonPrecordial,MonEKG,Notes,PatWgt,WgtUnitsLbs,WgtUnitsKgs,PatHgt,EscortName,EscortCellNum,EscortRel,NPOTime,HgtUnitsIn,HgtUnitsCm,Signature,SigIsTopaz,ThroatPackIn,ThroatPackOut, Complications, HasCoded, CodeStartTime, CodeEndTime)" +
"VALUES (" + SOut.Long(anestheticRecordNum) + ",'" + SOut.String(anestheticOpen) + "','" + SOut.String(anestheticClose) + "','" + SOut.String(surgOpen) + "','" + SOut.String(surgClose) + "','" + SOut.String(anesthetist) + "','" + SOut.String(surgeon) + "','" + SOut.String(asst) + "','" + SOut.String(asst2) + "','" + SOut.String(circulator) + "','" + SOut.String(VSMName) + "','" + SOut.String(VSMSerNum) + "', '" +
SOut.String(ASA) + "', '" + SOut.String(ASA_EModifier) + "', '" + SOut.String(O2LMin) + "', '" + SOut.String(N2OLMin) + "', " + SOut.Long(RteNasCan) + "," + SOut.Long(RteNasHood) + "," + SOut.Long(RteMask) + "," + SOut.Long(RteTrach) + "," + SOut.Long(RteETT) + ", " + SOut.Long(ETTSize) + ",'" +
SOut.String(VentOn) + "','" + SOut.String(VentOff) + "'," + SOut.Long(ETTOral) + "," + SOut.Long(ETTNasal) + "," + SOut.Long(IsAdult) + "," + SOut.Long(IsPedo) + "," + SOut.Long(IsGA) + "," + SOut.Long(IsRapidSequence) + ",'" + SOut.String(Blade) + "','" + SOut.String(BladeSize) + "'," + SOut.Long(IsCuffedETT) + "," + SOut.Long(CuffVol) + "," + SOut.Long(IsEndoscopic) + "," +
SOut.Long(Cricoid) + "," + SOut.Long(Stylus) + "," + SOut.Long(BSAR) + "," + SOut.Long(BSAL) + "," + SOut.Long(MedRouteIVCath) + "," + SOut.Long(MedRouteIVButtFly) + "," + SOut.Long(MedRouteIM) + "," + SOut.Long(MedRoutePO) + "," + SOut.Long(MedRouteNasal) + "," + SOut.Long(MedRouteRectal) + ",'" + SOut.String(IVSite) + "','" + SOut.String(IVGauge) + "'," + SOut.Long(IVSideR) + "," + SOut.Long(IVSideL) + ", '" +
SOut.String(IVAtt) + "', '" + SOut.String(IVF) + "'," + SOut.Long(IVFVol) + "," + SOut.Long(MonBP) + "," + SOut.Long(MonSpO2) + "," + SOut.Long(MonEtCO2) + "," + SOut.Long(MonTemp) + "," + SOut.Long(MonPrecordial) + "," + SOut.Long(MonEKG) + ",'" + SOut.String(Notes) + "'," + SOut.Long(PatWgt) + "," + SOut.Long(WgtUnitsLbs) + "," + SOut.Long(WgtUnitsKgs) + "," + SOut.Long(PatHgt) + ",'" + SOut.String(EscortName) + "','" + SOut.String(EscortCellNum) + "','" + SOut.String(EscortRel) + "','" +
SOut.String(NPOTime) + "'," + SOut.Long(HgtUnitsIn) + "," + SOut.Long(HgtUnitsCm) + ",'" + SOut.String(Signature) + "'," + SOut.Bool(SigIsTopaz) + ",'" + SOut.String(ThroatPackInTime) + "', '" + SOut.String(ThroatPackOutTime) + "'," + SOut.Bool(complications) + "," + SOut.Bool(hasCoded) + ",'" + SOut.String(CodeStartTime) + "','" + SOut.String(CodeEndTime) + "')";
            // Returns whatever DataCore.NonQ gives back for the insert, unchanged.
            long result = DataCore.NonQ(command);
            return result;
        }

        ///<summary></summary>
        public static void UpdateVSMData(long anestheticRecordNum, string VSMName, string VSMSerNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, VSMName, VSMSerNum);
                return;
            }

            long AnesthRecordNum = AnestheticRecords.GetRecordNum(anestheticRecordNum);

            // Writes only the two monitor columns and leaves the rest of the record's data as it
            // is. Every anestheticdata row with the given AnestheticRecordNum is updated.
            string command = "UPDATE anestheticdata SET VSMName ='" + SOut.String(VSMName) + "' ,VSMSerNum ='" + SOut.String(VSMSerNum) +
                "'WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);

            DataCore.NonQ(command);

        }

        public static void UpdateSig(long anestheticRecordNum, string signature)
        {
            // This method has no role check, so it always runs the SQL locally. The record number
            // is concatenated as a plain long, without SOut.
            string updateSig = "UPDATE anestheticdata SET SIGNATURE = '" + SOut.String(signature) + "' WHERE AnestheticRecordNum = " + anestheticRecordNum;
            DataCore.NonQ(updateSig);
        }

        ///<summary></summary>
        public static long UpdateAnesth_Data(long anestheticRecordNum, string anestheticOpen, string anestheticClose, string surgOpen, string surgClose, string anesthetist, string surgeon,
    string asst, string asst2, string circulator, string VSMName, string VSMSerNum, string ASA, string ASA_EModifier, string Mallampati, string O2LMin, string N2OLMin,
    long RteNasCan, long RteNasHood, long RteMask, long RteTrach, long RteETT, string ETTSize, string VentOn, string VentOff, long ETTOral,
    long ETTNasal, long IsAdult, long IsPedo, long IsGA, long IsRapidSequence, string Blade, string BladeSize, long IsCuffedETT, string CuffVol, long IsEndoscopic, long Cricoid,
    long Stylus, long BSAR, long BSAL, long MedRouteIVCath, long MedRouteIVButtFly, long MedRouteIM, long MedRoutePO, long MedRouteNasal, long MedRouteRectal, string IVSite,
    string IVGauge, long IVSideR, long IVSideL, string IVAtt, string IVF, string IVFVol, long MonBP, long MonSpO2, long MonEtCO2, long MonTemp, long MonPrecordial, long MonEKG, string Notes,
    string PatWgt, long WgtUnitsLbs, long WgtUnitsKgs, string PatHgt, string EscortName, string EscortCellNum, string EscortRel, string NPOTime, long HgtUnitsIn, long HgtUnitsCm, string Signature, bool SigIsTopaz,
    string ThroatPackIn, string ThroatPackOut, long Complications)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anestheticRecordNum, anestheticOpen, anestheticClose, surgOpen, surgClose, anesthetist, surgeon,
    asst, asst2, circulator, VSMName, VSMSerNum, ASA, ASA_EModifier, Mallampati, O2LMin, N2OLMin, RteNasCan, RteNasHood,
    RteMask, RteTrach, RteETT, ETTSize, VentOn, VentOff, ETTOral,
    ETTNasal, IsAdult, IsPedo, IsGA, IsRapidSequence, Blade, BladeSize, IsCuffedETT, CuffVol, IsEndoscopic, Cricoid,
    Stylus, BSAR, BSAL, MedRouteIVCath, MedRouteIVButtFly, MedRouteIM, MedRoutePO, MedRouteNasal, MedRouteRectal, IVSite,
    IVGauge, IVSideR, IVSideL, IVAtt, IVF, IVFVol, MonBP, MonSpO2, MonEtCO2, MonTemp, MonPrecordial, MonEKG, Notes,
    PatWgt, WgtUnitsLbs, WgtUnitsKgs, PatHgt, EscortName, EscortCellNum, EscortRel, NPOTime, HgtUnitsIn, HgtUnitsCm, Signature, SigIsTopaz,
    ThroatPackIn, ThroatPackOut, Complications);
            }

            // Rewrites every form column of the record's row in one statement. Unlike
            // InsertAnesth_Data, it sets Mallampati, and it leaves HasCoded, CodeStartTime and
            // CodeEndTime at their stored values. ETTSize, CuffVol, IVFVol, PatWgt and PatHgt
            // arrive as strings here and are written quoted. Complications is a long turned into a
            // bool first: 0 gives false, and any other value, such as 2, gives true. The tabs
            // inside the SQL are only whitespace.
            string command = "UPDATE anestheticdata SET  AnesthOpen		='" + SOut.String(anestheticOpen) + "' " +
    ",AnesthClose		='" + SOut.String(anestheticClose) + "' " +
    ",SurgOpen			='" + SOut.String(surgOpen) + "' " +
    ",SurgClose			='" + SOut.String(surgClose) + "' " +
    ",Anesthetist		='" + SOut.String(anesthetist) + "' " +
    ",Surgeon			='" + SOut.String(surgeon) + "' " +
    ",Asst				='" + SOut.String(asst) + "' " +
    ",Asst2				='" + SOut.String(asst2) + "' " +
    ",Circulator		='" + SOut.String(circulator) + "' " +
    ",VSMName			='" + SOut.String(VSMName) + "' " +
    ",VSMSerNum			='" + SOut.String(VSMSerNum) + "' " +
    ",ASA				='" + SOut.String(ASA) + "' " +
    ",ASA_EModifier		='" + SOut.String(ASA_EModifier) + "' " +
    ",Mallampati		='" + SOut.String(Mallampati) + "' " +
    ",O2LMin			='" + SOut.String(O2LMin) + "' " +
    ",N2OLMin			='" + SOut.String(N2OLMin) + "' " +
    ",RteNasCan			=" + SOut.Long(RteNasCan) + " " +
    ",RteNasHood		=" + SOut.Long(RteNasHood) + " " +
    ",RteMask		    =" + SOut.Long(RteMask) + " " +
    ",RteTrach			=" + SOut.Long(RteTrach) + " " +
    ",RteETT			=" + SOut.Long(RteETT) + " " +
    ",ETTSize			='" + SOut.String(ETTSize) + "' " +
    ",VentOn		    ='" + SOut.String(VentOn) + "' " +
    ",VentOff   		='" + SOut.String(VentOff) + "' " +
    ",ETTOral			=" + SOut.Long(ETTOral) + " " +
    ",ETTNasal		    =" + SOut.Long(ETTNasal) + " " +
    ",IsAdult		    =" + SOut.Long(IsAdult) + " " +
    ",IsPedo			=" + SOut.Long(IsPedo) + " " +
    ",IsGA			    =" + SOut.Long(IsGA) + " " +
    ",IsRapidSequence   =" + SOut.Long(IsRapidSequence) + " " +
    ",Blade		        ='" + SOut.String(Blade) + "' " +
    ",BladeSize			='" + SOut.String(BladeSize) + "' " +
    ",IsCuffedETT		=" + SOut.Long(IsCuffedETT) + " " +
    ",CuffVol   		='" + SOut.String(CuffVol) + "' " +
    ",IsEndoscopic		=" + SOut.Long(IsEndoscopic) + " " +
    ",Cricoid			=" + SOut.Long(Cricoid) + " " +
    ",Stylus    	    =" + SOut.Long(Stylus) + " " +
    ",BSAR			    =" + SOut.Long(BSAR) + " " +
    ",BSAL    	        =" + SOut.Long(BSAL) + " " +
    ",MedRouteIVCath	=" + SOut.Long(MedRouteIVCath) + " " +
    ",MedRouteIVButtFly	=" + SOut.Long(MedRouteIVButtFly) + " " +
    ",MedRouteIM		=" + SOut.Long(MedRouteIM) + " " +
    ",MedRoutePO		=" + SOut.Long(MedRoutePO) + " " +
    ",MedRouteNasal		=" + SOut.Long(MedRouteNasal) + " " +
    ",MedRouteRectal	=" + SOut.Long(MedRouteRectal) + " " +
    ",IVSite			='" + SOut.String(IVSite) + "' " +
    ",IVGauge			='" + SOut.String(IVGauge) + "' " +
    ",IVSideR			=" + SOut.Long(IVSideR) + " " +
    ",IVSideL			=" + SOut.Long(IVSideL) + " " +
    ",IVAtt				='" + SOut.String(IVAtt) + "' " +
    ",IVF				='" + SOut.String(IVF) + "' " +
    ",IVFVol			='" + SOut.String(IVFVol) + "' " +
    ",MonBP				=" + SOut.Long(MonBP) + " " +
    ",MonSpO2			=" + SOut.Long(MonSpO2) + " " +
    ",MonEtCO2			=" + SOut.Long(MonEtCO2) + " " +
    ",MonTemp			=" + SOut.Long(MonTemp) + " " +
    ",MonPrecordial		=" + SOut.Long(MonPrecordial) + " " +
    ",MonEKG			=" + SOut.Long(MonEKG) + " " +
    ",Notes				='" + SOut.String(Notes) + "' " +
    ",PatWgt			='" + SOut.String(PatWgt) + "' " +
    ",WgtUnitsLbs		=" + SOut.Long(WgtUnitsLbs) + " " +
    ",WgtUnitsKgs		=" + SOut.Long(WgtUnitsKgs) + " " +
    ",PatHgt			='" + SOut.String(PatHgt) + "' " +
    ",EscortName		='" + SOut.String(EscortName) + "' " +
    ",EscortCellNum		='" + SOut.String(EscortCellNum) + "' " +
    ",EscortRel			='" + SOut.String(EscortRel) + "' " +
    ",NPOTime			='" + SOut.String(NPOTime) + "' " +
    ",HgtUnitsIn		=" + SOut.Long(HgtUnitsIn) + " " +
    ",HgtUnitsCm		=" + SOut.Long(HgtUnitsCm) + " " +
    ",Signature			='" + SOut.String(Signature) + "' " +
    ",SigIsTopaz		=" + SOut.Bool(SigIsTopaz) + " " +
    ",ThroatPackIn		='" + SOut.String(ThroatPackIn) + "' " +
    ",ThroatPackOut		='" + SOut.String(ThroatPackOut) +
    "' ,Complications		='" + SOut.Bool(Convert.ToBoolean(Complications)) +
    "' WHERE AnestheticRecordNum = " + anestheticRecordNum;

            // Returns DataCore.NonQ's result for the update.
            long result = DataCore.NonQ(command);

            return result;
        }

        public static void UpdateAnesth_Data_Keypad(long anestheticRecordNum, string anestheticOpen, string anestheticClose, string surgOpen, string surgClose,
           string ThroatPackIn, string ThroatPackOut)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, anestheticOpen, anestheticClose, surgOpen, surgClose,
                    ThroatPackIn, ThroatPackOut);
                return;
            }
            // Updates only the six time fields and leaves every other column untouched, so it fits
            // a screen that edits times alone.
            string command = "UPDATE anestheticdata SET  AnesthOpen		='" + SOut.String(anestheticOpen) + "' " +
    ",AnesthClose		='" + SOut.String(anestheticClose) + "' " +
    ",SurgOpen			='" + SOut.String(surgOpen) + "' " +
    ",SurgClose			='" + SOut.String(surgClose) + "' " +
    ",ThroatPackIn		='" + SOut.String(ThroatPackIn) + "' " +
    ",ThroatPackOut		='" + SOut.String(ThroatPackOut) + "' " +
    "WHERE AnestheticRecordNum = " + anestheticRecordNum;
            DataCore.NonQ(command);
        }


        ///<summary></summary>
        public static void InsertMed_Intake(long anestheticMedNum, string anesthMedName, string anesthHowSupplied, string locationName, double qty, string supplier, string invoiceNum, string lotNum, string expDate,
string DEASchedule, bool isEmergencyMed, bool isInhalAgent, bool isOralMed, bool isPumpMed, bool Hidden)
        {
            // Records a stock intake in two steps. An intake history row is always inserted, and
            // then the location's count row is either increased or created.
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticMedNum, anesthMedName, anesthHowSupplied, locationName, qty, supplier, invoiceNum, lotNum, expDate,
DEASchedule, isEmergencyMed, isInhalAgent, isOralMed, isPumpMed, Hidden);
                return;
            }

            // The location arrives as a name and is turned into the LocationNum that both tables
            // store.
            long locationNum = AnesthLocations.GetLocationNumByLocationName(locationName);

            // The intake time comes from MiscData.GetNowDateTime and is formatted as yyyy-MM-dd
            // HH:mm:ss. The LocationNum is written quoted, like the other values.
            string command = "INSERT INTO anesthmedsintake(IntakeDate,AnesthMedName,Qty,SupplierIDNum,InvoiceNum,LotNum,ExpDate,LocationNum)" +
                             "values('" + MiscData.GetNowDateTime().ToString("yyyy-MM-dd HH:mm:ss") + "','" +
                             SOut.String(anesthMedName) + "'," +
                             SOut.Double(qty, false, false) + ",'" +
                             SOut.String(supplier) + "','" +
                             SOut.String(invoiceNum) + "', '" +
                             SOut.String(lotNum) + "' ,'" +
                             SOut.String(expDate) + "', '" +
                             SOut.Long(locationNum) + "' )";

            // GetScalar runs the INSERT here. Any scalar it returns is ignored.
            DataCore.GetScalar(command);

            try
            {
                // Looks for an existing count row with this name at this location. The name found
                // is then used to read the current stock and to address the UPDATE.
                command = "SELECT AnesthMedName FROM anesthmedsinventorycount WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";
                string AnesthMedNameExist = DataCore.GetScalar(command);

                // GetQtyOnHand returns 0 when its lookup fails. With 10 on hand and qty 5, newQty
                // is 15.
                double qtyOnHand = GetQtyOnHand(AnesthMedNameExist, locationNum);
                double newQty = qtyOnHand + qty;

                // Besides the new quantity, this overwrites DEASchedule, the emergency, inhaled,
                // oral and pump flags, and Hidden with the values from this intake, so the latest
                // intake decides those settings.
                command = "UPDATE anesthmedsinventorycount SET QtyOnHand = '" + SOut.Double(newQty, false, false) +
                "', DEASchedule = '" + SOut.String(DEASchedule) +
                "', IsEmergencyMed = " + SOut.Bool(isEmergencyMed) +
                ", IsInhalAgent = " + SOut.Bool(isInhalAgent) +
                ", IsOralMed = " + SOut.Bool(isOralMed) +
                ", IsPumpMed = " + SOut.Bool(isPumpMed) +
                ", Hidden = '" + SOut.Bool(Hidden) + "' " +
                "WHERE AnesthMedName = '" + SOut.String(AnesthMedNameExist) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

                DataCore.GetScalar(command);
            }
            catch
            {
                // Runs only if something in the try block throws. It then inserts a new count row
                // whose starting stock is the intake quantity, and it uses the caller's
                // anestheticMedNum as the medicine number.
                command = "INSERT INTO anesthmedsinventorycount(AnestheticMedNum,AnesthMedName,AnesthHowSupplied,QtyOnHand,LocationNum,DEASchedule,IsEmergencyMed, IsInhalAgent,isOralMed,isPumpMed,Hidden)" +
                          "values('" + SOut.Long(anestheticMedNum) + "','" +
                          SOut.String(anesthMedName) + "','" +
                          SOut.String(anesthHowSupplied) + "','" +
                          SOut.Double(qty, false, false) + "','" +
                          SOut.Long(locationNum) + "','" +
                          SOut.String(DEASchedule) + "'," +
                          SOut.Bool(isEmergencyMed) + "," +
                          SOut.Bool(isInhalAgent) + "," +
                          SOut.Bool(isOralMed) + "," +
                          SOut.Bool(isPumpMed) + "," +
                          SOut.Bool(Hidden) + ")";

                DataCore.GetScalar(command);
            }
        }
        /// <summary>
        /// Records a dose given by hand and takes it off the stock at the given location. The dose
        /// row is written before the stock is changed.
        /// </summary>
        public static void InsertAnesthMedDose(string anesthMedName, long locationNum, double qtyonhandold, double dose, double amtwasted, double qtyonhandnew, long anestheticRecordNum, long anesthmednum, bool isInhalAgent)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anesthMedName, locationNum, qtyonhandold, dose, amtwasted, qtyonhandnew, anestheticRecordNum, anesthmednum, isInhalAgent);
                return;
            }

            // The stock is read before the dose row is inserted. That value is stored as the row's
            // QtyOnHandOld and is also the base for the new stock.
            double qtyOnHand = GetQtyOnHand(anesthMedName, locationNum);
            string timeType = AnesthPrefs.GetTimeType();
            string timeStamp = string.Empty;
            // The preference picks the stamp format. With TimeStandard the stamp looks like
            // 03/14/2024 13:05:09 PM, and with any other value like 14 Mar 2024 13:05:09. The same
            // string is used again below to find the row that was just inserted.
            if (timeType == "TimeStandard")
            {
                timeStamp = MiscData.GetNowDateTime().ToString("MM/dd/yyyy HH:mm:ss tt");
            }
            else
            {
                timeStamp = MiscData.GetNowDateTime().ToString("d MMM yyyy HH:mm:ss");
            }

            // Every value is quoted, the numbers too. QtyOnHandOld here is the caller's
            // qtyonhandold, which the next statement replaces.
            string command = "INSERT INTO anesthmedsgiven(AnestheticRecordNum,AnesthMedName,QtyGiven,QtyWasted,DoseTimeStamp,QtyOnHandOld,AnesthMedNum,IsInhalAgent,LocationNum) VALUES('" + SOut.Long(anestheticRecordNum) + "','" + SOut.String(anesthMedName) + "','" + SOut.Double(dose, false, false) +
                "','" + SOut.Double(amtwasted, false, false) + "','" + SOut.String(timeStamp) + "','" + SOut.Double(qtyonhandold, false, false) + "','" + SOut.Long(anesthmednum) + "', '" + SOut.Bool(isInhalAgent) + "','" + SOut.Long(locationNum) + "')";

            DataCore.GetScalar(command);
            // Overwrites QtyOnHandOld with the stock read above. The row is found by name, stamp
            // and location, and the stamp goes only to the second, so other doses of the same
            // medicine entered at that location in the same second are changed too.
            command = "UPDATE anesthmedsgiven SET QtyOnHandOld = " + SOut.Double(qtyOnHand, false, false) + " WHERE AnesthMedName = '" +
                SOut.String(anesthMedName) + "' AND DoseTimeStamp = '" + SOut.String(timeStamp) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";
            DataCore.GetScalar(command);

            // With 10 on hand, a dose of 2 and 0.5 wasted, the stock becomes 7.5. The count row is
            // then addressed by the medicine number found from the name, plus the location.
            double newQty = qtyOnHand - dose - amtwasted;
            long AnestheticMedNum = GetAnesthMedNumber(anesthMedName);
            command = "UPDATE anesthmedsinventorycount SET QtyOnHand =\t'" + SOut.Double(newQty, false, false) + "' WHERE AnestheticMedNum = '" + SOut.Long(AnestheticMedNum) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

            DataCore.GetScalar(command);

        }

        public static void UpdateAnesthMedDose(string referrer, string anesthMedName, long locationNum, double dose, double amtwasted, string dosetimestamp, long anestheticMedNum, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), referrer, anesthMedName, locationNum, dose, amtwasted, dosetimestamp, anestheticMedNum, anestheticRecordNum);
                return;
            }

            string command;

            // Compares the stored dose and waste with the new values. The non-short-circuit | runs
            // both queries every time. The stored values are found by medicine name and
            // AnestheticMedNum.
            if (GetQtyGiven(anesthMedName, dosetimestamp, anestheticMedNum) != dose
                | GetQtyWasted(anesthMedName, dosetimestamp, anestheticMedNum) != amtwasted)
            {
                //update the stock

                double availableQty = GetQtyOnHand(anesthMedName, locationNum);

                double oldDose = GetQtyGiven(anesthMedName, dosetimestamp, anestheticMedNum);
                double oldQtyWasted = GetQtyWasted(anesthMedName, dosetimestamp, anestheticMedNum);
                // total is the stock as if the old dose had never been given. With 20 on hand, an
                // old dose of 3 and old waste of 1, total is 24.
                double total = oldDose + availableQty + oldQtyWasted;

                //ADD BACK THE QTY WASTED AND THE PREVIOUS DOSE
                command = "UPDATE anesthmedsinventorycount SET QtyOnHand\t\t=\t" + SOut.Double(oldDose + availableQty + oldQtyWasted, false, false) + "  WHERE AnesthMedName ='" + SOut.String(anesthMedName) + "' AND LocationNum = " + SOut.Long(locationNum);
                // This first write restores the old dose and waste to the stock. The write below
                // replaces it with the final figure at once.
                DataCore.GetScalar(command);

                //GET THE NEW QTY
                double newOnHand = total - dose - amtwasted;

                //UPDATE THE STOCK
                command = "UPDATE anesthmedsinventorycount SET QtyOnHand\t\t=\t" + SOut.Double(newOnHand, false, false) + "  WHERE AnesthMedName ='" + SOut.String(anesthMedName) + "' AND LocationNum = " + SOut.Long(locationNum);
                DataCore.GetScalar(command);
            }
            else if (GetQtyWasted(anesthMedName, dosetimestamp, anestheticMedNum) != amtwasted)
            {
                //update the stock

                double availableQty = GetQtyOnHand(anesthMedName, locationNum);
                // This branch adds the stored waste back to the stock, then writes the stock read
                // above minus the new waste.
                double total = availableQty + GetQtyWasted(anesthMedName, dosetimestamp, anestheticMedNum);

                //ADD BACK THE QTY WASTED
                command = "UPDATE anesthmedsinventorycount SET QtyOnHand\t\t=\t" + SOut.Double(total) + "  WHERE AnesthMedName ='" + SOut.String(anesthMedName) + "' AND LocationNum = " + SOut.Long(locationNum);
                DataCore.GetScalar(command);

                //GET THE NEW QTY
                double newOnHand = availableQty - amtwasted;

                //UPDATE THE STOCK
                command = "UPDATE anesthmedsinventorycount SET QtyOnHand\t\t=\t" + SOut.Double(newOnHand, false, false) + "  WHERE AnesthMedName ='" + SOut.String(anesthMedName) + "' AND LocationNum = " + SOut.Long(locationNum);
                DataCore.GetScalar(command);
            }

            //update record

            command = "UPDATE anesthmedsgiven SET AnesthMedName\t\t='" + SOut.String(anesthMedName) +
                "' ,QtyGiven\t\t\t=" + SOut.Double(dose, false, false) +
                " ,QtyWasted\t\t\t=" + SOut.Double(amtwasted, false, false) +
                " ,DoseTimeStamp\t\t='" + SOut.String(Convert.ToDateTime(dosetimestamp).ToString("MM/dd/yyyy HH:mm:ss tt")) +
                "',LocationNum\t\t='" + SOut.Long(locationNum) +
                "' WHERE AnestheticMedNum = " + SOut.Long(anestheticMedNum) +
                " AND AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);

            // The dose row is rewritten, found by medicine number and record. Its stamp is parsed
            // with Convert.ToDateTime and formatted again as MM/dd/yyyy HH:mm:ss tt, so a stamp
            // that cannot be parsed throws FormatException here.
            DataCore.GetScalar(command);
        }

        ///<summary></summary>
        public static string GetMedIntake(string anesthMedName, long locationNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anesthMedName, locationNum);
            }

            // Reads the intake rows for a name at one location. The return value is the raw scalar
            // DataCore.GetScalar gives for SELECT *.
            string command = "SELECT * FROM anesthmedsintake WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND LocationNum = " + SOut.Long(locationNum);

            return DataCore.GetScalar(command);
        }


        ///<summary></summary>
        public static double GetQtyGiven(string anesthMedName, string doseTimeStamp, long anestheticMedNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<double>(MethodBase.GetCurrentMethod(), anesthMedName, doseTimeStamp, anestheticMedNum);
            }

            string command = "SELECT QtyGiven FROM anesthmedsgiven WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND AnestheticMedNum = " + SOut.Long(anestheticMedNum);

            return Convert.ToDouble(DataCore.GetScalar(command));
        }


        ///<summary></summary>
        public static double GetQtyWasted(string anesthMedName, string doseTimeStamp, long anestheticMedNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<double>(MethodBase.GetCurrentMethod(), anesthMedName, doseTimeStamp, anestheticMedNum);
            }

            // Same lookup as the double-returning GetQtyGiven, but reading the QtyWasted column.
            string command = "SELECT QtyWasted FROM anesthmedsgiven WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND AnestheticMedNum = " + SOut.Long(anestheticMedNum);

            return Convert.ToDouble(DataCore.GetScalar(command));
        }


        public static string GetQtyGiven(string anesthMedName, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anesthMedName, anestheticRecordNum);
            }
            // Adds up every dose of the medicine in the record and returns the sum as a string. In
            // SQL, SUM over no rows gives NULL.
            string command = "SELECT SUM(QtyGiven) From anesthmedsgiven WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND AnestheticRecordNum = " + anestheticRecordNum;

            return DataCore.GetScalar(command);

        }

        public static string GetQtyWasted(string anesthMedName, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anesthMedName, anestheticRecordNum);
            }
            // Same as the string-returning GetQtyGiven, but summing QtyWasted.
            string command = "SELECT SUM(QtyWasted) From anesthmedsgiven WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "' AND AnestheticRecordNum = " + anestheticRecordNum;

            return DataCore.GetScalar(command);

        }


        ///<summary></summary>
        public static void UpdateAnesthMedInvAdj(string anesthMedName, double qty, double qtyOnHand)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anesthMedName, qty, qtyOnHand);
                return;
            }

            // The location is taken from the medicine's count row through GetMedLocationNum. If
            // that lookup fails, it is 0.
            long LocationNum = GetMedLocationNum(anesthMedName);

            long AnestheticMedNumber = GetAnesthMedNumber(anesthMedName);

            // The adjustment is added to the stock figure the caller passes in, not to one read
            // from the database. For example, qty 4 with qtyOnHand 10 writes 14, and a negative
            // qty lowers the stock.
            double total = qty + qtyOnHand;

            string command = "UPDATE anesthmedsinventorycount SET QtyOnHand = '" + SOut.Double(total, false, false) + "' WHERE AnestheticMedNum = '" + SOut.Long(AnestheticMedNumber) + "' AND LocationNum = '" + SOut.Long(LocationNum) + "'";

            DataCore.GetScalar(command);
        }


        ///<summary></summary>
        public static void DeleteAnesthMedDose(string anesthMedName, long locationNum, long anesthMedNum, double QtyGiven, double QtyWasted, string TimeStamp, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anesthMedName, locationNum, anesthMedNum, QtyGiven, QtyWasted, TimeStamp, anestheticRecordNum);
                return;
            }

            // Adds the dose and the waste back to the stock before the row is deleted. With 10 on
            // hand, 2 given and 0.5 wasted, the stock written is 12.5.
            double qtyOnHand = GetQtyOnHand(anesthMedName, locationNum) + QtyGiven + QtyWasted;
            string command = "UPDATE anesthmedsinventorycount SET QtyOnHand\t\t=\t" + SOut.Double(qtyOnHand) + " WHERE AnesthMedName ='" + SOut.String(anesthMedName) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

            DataCore.GetScalar(command);

            // Deletes the dose row that matches name, quantity given, stamp and record. QtyGiven
            // has to match the stored number exactly.
            command = "DELETE FROM anesthmedsgiven WHERE AnesthMedName = '" + SOut.String(anesthMedName) +
            "' and QtyGiven=" + SOut.Double(QtyGiven, false, false) + " and DoseTimeStamp='" + SOut.String(TimeStamp) +
            "' AND AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);

            DataCore.GetScalar(command);
        }

        /// <summary>
        /// Deletes the pump's settings row from anesthpumps, not a dose row from anesthmedsgiven.
        /// </summary>
        public static void DeletePumpDose(long anestheticRecordNum, AnesthMedsGiven AnesthMedsGiven)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, AnesthMedsGiven);
                return;
            }
            // The dose object is used only for its pump number.
            string command = "DELETE FROM anesthpumps WHERE PumpNum = " + SOut.Int(AnesthMedsGiven.PumpNum) +
            " AND AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);

            DataCore.GetScalar(command);
        }

        /// <summary>
        /// Same delete as the other overload, but it takes the pump number directly. It runs the
        /// same statement as DeletePumpParams.
        /// </summary>
        public static void DeletePumpDose(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
                return;
            }

            string command = "DELETE FROM anesthpumps WHERE PumpNum = " + SOut.Int(pumpNum) +
            " AND AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);

            DataCore.GetScalar(command);
        }

        ///<summary></summary>
        public static void DeleteAnesthMedsGiven(string anesthMedName, long locationNum, double QtyGiven, double QtyWasted, string TimeStamp, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anesthMedName, locationNum, QtyGiven, QtyWasted, TimeStamp, anestheticRecordNum);
                return;
            }

            // Adds the dose and the waste back to the stock before the row is removed, in the same
            // way as DeleteAnesthMedDose.
            double qtyOnHand = GetQtyOnHand(anesthMedName, locationNum) + QtyGiven + QtyWasted;
            long AnestheticMedNum = GetAnesthMedNumber(anesthMedName);
            string command = "UPDATE anesthmedsinventorycount SET QtyOnHand\t\t=\t" + SOut.Double(qtyOnHand, false, false) + " WHERE AnesthMedName ='" + SOut.String(anesthMedName) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

            DataCore.GetScalar(command);

            // Only this dose's row is removed, found by name, time stamp and record.
            command = "DELETE FROM anesthmedsgiven WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND AnesthMedName = @AnesthMedName AND DoseTimeStamp = @DoseTimeStamp";

            // The name and the stamp are bound as MySqlParameter values, so they are not placed
            // into the SQL text.
            DataCore.GetScalar(command, new MySqlParameter("@AnesthMedName", anesthMedName), new MySqlParameter("@DoseTimeStamp", TimeStamp));
        }


        ///<summary></summary>
        public static string GetAnesthHowSupplied(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anesthMedName);
            }

            // Reads from the catalog table anesthmedsinventory, not from the per-location count
            // table.
            string command = "SELECT AnesthHowSupplied FROM anesthmedsinventory WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "'";

            return DataCore.GetScalar(command);
        }

        ///<summary></summary>
        public static double GetQtyOnHand(string anesthMedName, long locationNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<double>(MethodBase.GetCurrentMethod(), anesthMedName, locationNum);
            }

            try
            {
                // The number comes from the first count row with this name, whatever its location.
                // The stock is then read at the requested location.
                long AnestheticMedNumber = GetAnesthMedNumber(anesthMedName);
                string command = "SELECT QtyOnHand FROM anesthmedsinventorycount WHERE AnestheticMedNum = '" + SOut.Long(AnestheticMedNumber) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

                return Convert.ToDouble(DataCore.GetScalar(command));
            }
            catch
            {
                // Any failure, such as a missing medicine or location or a value that cannot be
                // read, yields 0. Callers then treat the stock as empty and work out the new
                // quantity from 0.
                return 0;
            }
        }

        ///<summary></summary>
        public static long GetAnesthMedNum(string locationName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), locationName);
            }
            long locationNum = AnesthLocations.GetLocationNumByLocationName(locationName);
            // Returns the medicine number of one count row at the location. With no ORDER BY, SQL
            // does not fix which row that is.
            string command = "SELECT AnestheticMedNum FROM anesthmedsinventorycount WHERE LocationNum = '" + SOut.Long(locationNum) + "'";

            return Convert.ToInt64(DataCore.GetScalar(command));
        }

        public static long GetAnesthMedNumber(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anesthMedName);
            }

            // Looks up by name in the count table with no location filter. Many stock updates here
            // are keyed by this number, so a medicine stocked at several locations is treated as
            // one number.
            string command = "SELECT AnestheticMedNum FROM anesthmedsinventorycount WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "'";

            return Convert.ToInt64(DataCore.GetScalar(command));
        }

        public static long GetAnesthMedNum(long locationNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), locationNum);
            }
            // Same as the name-based overload, but it takes the LocationNum directly.
            string command = "SELECT AnestheticMedNum FROM anesthmedsinventorycount WHERE LocationNum = '" + SOut.Long(locationNum) + "'";

            return Convert.ToInt64(DataCore.GetScalar(command));
        }

        public static long GetMedLocationNum(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anesthMedName);
            }
            long anesthMedNum = GetAnesthMedNumber(anesthMedName);
            long locationNum = 0;
            try
            {
                // A medicine stocked at several locations returns one of its locations. If the
                // lookup throws, the result stays 0.
                string command = "SELECT LocationNum FROM anesthmedsinventorycount WHERE AnestheticMedNum = '" + SOut.Long(anesthMedNum) + "'";
                locationNum = Convert.ToInt64(DataCore.GetScalar(command));
            }
            catch { }

            return locationNum;
        }

        public static string GetLocationName(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anesthMedName);
            }

            long anesthMedNum = GetAnesthMedNumber(anesthMedName);
            string locationName = string.Empty;
            try
            {
                // Goes from the medicine to its location and then to the location's name. Any
                // failure leaves the empty string.
                long locationNum = GetMedLocationNum(anesthMedName);
                string command = "SELECT LocationName FROM anesthlocation WHERE LocationNum = '" + SOut.Long(locationNum) + "'";
                locationName = DataCore.GetScalar(command).ToString();
            }
            catch { }

            return locationName;
        }

        public static string GetLocationName(long locationNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), locationNum);
            }

            string locationName = string.Empty;
            try
            {
                // Looks up the location name directly by its number. Any exception returns the
                // empty string.
                string command = "SELECT LocationName FROM anesthlocation WHERE LocationNum = '" + SOut.Long(locationNum) + "'";
                locationName = DataCore.GetScalar(command).ToString();
            }
            catch { }

            return locationName;
        }

        public static void InsertInhalAgentDose(string inhalAgentName, string dose, string o2N2OName, string o2N2ODose, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), inhalAgentName, dose, o2N2OName, o2N2ODose, anestheticRecordNum);
                return;
            }

            // The stamp is 14 digits, year first, down to the second. This differs from the
            // formats used for the doses-given table.
            string timeStamp = MiscData.GetNowDateTime().ToString("yyyyMMddHHmmss");

            string command = "INSERT INTO anesthinhalagentsgiven(AnestheticRecordNum,InhalAgentName,QtyGiven, O2N2OName, QtyO2N2OGiven,DoseTimeStamp) VALUES('" + SOut.Long(anestheticRecordNum) +
                "','" + SOut.String(inhalAgentName) +
                "','" + SOut.String(dose) + "','" +
                SOut.String(o2N2OName) + "','" +
                SOut.String(o2N2ODose) + "','" +
                SOut.String(timeStamp) + "')";

            DataCore.GetScalar(command);
        }


        public static void UpdateInhalAgentDose(string inhalAgentName, string dose, string o2N2OName, string o2N2ODose, string doseTimeStamp, long inhalAgentNum, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), inhalAgentName, dose, o2N2OName, o2N2ODose, doseTimeStamp, inhalAgentNum, anestheticRecordNum);
                return;
            }

            // The row is found by InhalAgentNum and record. doseTimeStamp is written exactly as
            // passed in, without being reformatted.
            string command = "UPDATE anesthinhalagentsgiven SET  InhalAgentName\t\t='" + SOut.String(inhalAgentName) +
                "' ,QtyGiven\t\t\t='" + SOut.String(dose) +
                "' ,O2N2OName\t\t    ='" + SOut.String(o2N2OName) +
                "' ,QtyO2N2OGiven\t\t='" + SOut.String(o2N2ODose) +
                "' ,DoseTimeStamp\t\t='" + SOut.String(doseTimeStamp) +
                "'WHERE InhalAgentNum = " + SOut.Long(inhalAgentNum) +
                " AND AnestheticRecordNum = " + SOut.Long(anestheticRecordNum);

            DataCore.GetScalar(command);
        }


        public static long GetInhalAgentNum(string inhalAgentName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), inhalAgentName);
            }

            // Reads the catalog table anesthmedsinventory, which GetPumpMedNum also uses, and not
            // the count table.
            string command = "SELECT AnestheticMedNum FROM anesthmedsinventory WHERE AnesthMedName = '" + SOut.String(inhalAgentName) + "'";

            return Convert.ToInt64(DataCore.GetScalar(command));
        }


        public static void DeleteInhalAgentDose(long inhalAgentNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), inhalAgentNum);
                return;
            }

            // Deletes one inhaled agent row by its number. It has no record filter.
            string command = "DELETE FROM anesthinhalagentsgiven WHERE InhalAgentNum = " + SOut.Long(inhalAgentNum);

            DataCore.GetScalar(command);
        }


        ///<summary></summary>
        public static void InsertPumpDose(string pumpMedName, long locationNum, int pumpNum, double qtyonhandold, double pumpMedQtyGiven, double pumpMedQty, string pumpRate, double amtwasted, double qtyonhandnew, long anestheticRecordNum, long anesthMedNum, bool pumpIsRunning, string pumpStartTime, string pumpEndTime)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), pumpMedName, locationNum, pumpNum, qtyonhandold, pumpMedQtyGiven, pumpMedQty, pumpRate, amtwasted, qtyonhandnew, anestheticRecordNum, anesthMedNum, pumpIsRunning, pumpStartTime, pumpEndTime);
                return;
            }
            string timeType = AnesthPrefs.GetTimeType();

            // The anesthMedNum argument is replaced by the number looked up from the pump
            // medicine's name.
            anesthMedNum = GetAnesthMedNumber(pumpMedName);
            try
            {
                // With no end time, the end is set equal to the start, so elapsed time is zero and
                // the quantity given works out to 0.
                if (pumpEndTime == string.Empty)
                {
                    pumpEndTime = pumpStartTime;
                }
                // Replaces the caller's pumpMedQtyGiven with a figure computed from elapsed time,
                // patient weight and the factor in the name. The pump number passed here is always
                // 1.
                pumpMedQtyGiven = CalculateTotalPumpDose(anestheticRecordNum, pumpMedName, 1, pumpStartTime,
                    pumpEndTime, pumpMedQty, pumpRate);
                // The stamp stored is the pump end time. QtyWasted is always 0. true.ToString()
                // yields True, which MySQL reads as the literal 1.
                string command = "INSERT INTO anesthmedsgiven(AnestheticRecordNum,AnesthMedName,QtyGiven,PumpMedQty, " +
                            "QtyWasted,QtyOnHandOld,AnesthMedNum,PumpRate,IsPumpMed, pumpNum, doseTimeStamp) " +
                            "VALUES(" + SOut.Long(anestheticRecordNum) + ",'" + SOut.String(pumpMedName) +
                            "', " + SOut.Double(pumpMedQtyGiven) +
                            ", " + SOut.Double(pumpMedQty) +
                            ", " + 0.ToString() +
                            " ," + SOut.Double(qtyonhandold) + "," + SOut.Long(anesthMedNum) + ", '" + SOut.String(pumpRate) +
                            "'," + true.ToString() + ", " + SOut.Int(pumpNum) + ",'" + SOut.String(pumpEndTime) + "')";

                DataCore.GetScalar(command);
            }
            catch { }
            // Stock is reduced by the computed pumpMedQtyGiven stored on the dose row. This runs
            // even when the insert above threw, because that exception is swallowed.
            double newQty = qtyonhandold - pumpMedQtyGiven;
            long AnestheticMedNum = GetAnesthMedNumber(pumpMedName);
            string command2 = "UPDATE anesthmedsinventorycount SET QtyOnHand =\t'" + SOut.Double(newQty) +
                "' WHERE AnestheticMedNum = '" + SOut.Long(AnestheticMedNum) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

            DataCore.GetScalar(command2);
        }


        ///<summary></summary>
        public static void InsertLoadingDose(string pumpMedName, long locationNum, int pumpNum, double qtyonhandold,
            double pumpMedQtyGiven, double pumpMedQty, string pumpRate, double amtwasted, double qtyonhandnew, long anestheticRecordNum,
            long anesthMedNum, bool pumpIsRunning, string pumpStartTime, string pumpEndTime, int loadingDoseInterval)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), pumpMedName, locationNum, pumpNum, qtyonhandold, pumpMedQtyGiven, pumpMedQty,
                    pumpRate, amtwasted, qtyonhandnew, anestheticRecordNum,
            anesthMedNum, pumpIsRunning, pumpStartTime, pumpEndTime, loadingDoseInterval);
                return;
            }

            string timeType = AnesthPrefs.GetTimeType();

            // If the pump is not running, the end time is the start plus loadingDoseInterval
            // minutes, for example 15 minutes after the start. If it is running, the end equals
            // the start. Convert.ToDateTime and ToString both use the current culture.
            if (!pumpIsRunning)
            {
                pumpEndTime = Convert.ToDateTime(pumpStartTime).AddMinutes(loadingDoseInterval).ToString();
            }
            else
                pumpEndTime = pumpStartTime;

            // For a loading dose the quantity does not depend on time: pumpMedQty 50 with a name
            // whose second word is 10 gives 5.
            pumpMedQtyGiven = CalculateTotalLoadingDose(anestheticRecordNum, pumpMedName, 1, pumpStartTime, pumpEndTime, pumpMedQty, loadingDoseInterval);
            try
            {
                // Same row layout as InsertPumpDose. The stamp is the end time worked out above.
                string command = "INSERT INTO anesthmedsgiven(AnestheticRecordNum,AnesthMedName,QtyGiven,PumpMedQty, " +
                            "QtyWasted,QtyOnHandOld,AnesthMedNum,PumpRate,IsPumpMed, pumpNum, doseTimeStamp) " +
                            "VALUES(" + SOut.Long(anestheticRecordNum) + ",'" + SOut.String(pumpMedName) +
                            "', " + SOut.Double(pumpMedQtyGiven) +
                            ", " + SOut.Double(pumpMedQty) +
                            ", " + 0.ToString() +
                            " ," + SOut.Double(qtyonhandold) + "," + SOut.Long(anesthMedNum) + ", '" + SOut.String(pumpRate) +
                            "'," + true.ToString() + ", " + SOut.Int(pumpNum) + ",'" + SOut.String(pumpEndTime) + "')";

                DataCore.GetScalar(command);
            }
            catch
            {
            }

            // As in InsertPumpDose, the loading dose takes the computed quantity given off the
            // stock.
            double newQty = qtyonhandold - pumpMedQtyGiven;
            long AnestheticMedNum = GetAnesthMedNumber(pumpMedName);
            string command2 = "UPDATE anesthmedsinventorycount SET QtyOnHand =\t'" + SOut.Double(newQty) +
                "' WHERE AnestheticMedNum = '" + SOut.Long(AnestheticMedNum) + "' AND LocationNum = '" + SOut.Long(locationNum) + "'";

            DataCore.GetScalar(command2);
        }

        public static double CalculateTotalPumpDose(long anestheticRecordNum, string anesthMedName, int pumpNum, string pumpStartTime, string pumpEndTime, double pumpMedDose, string pumpRate)
        {
            // DateTime.Parse uses the current culture. An end earlier than the start gives
            // negative hours, and so a negative dose.
            DateTime dTstart = DateTime.Parse(pumpStartTime);
            DateTime dTend = DateTime.Parse(pumpEndTime);

            TimeSpan TS = dTend.Subtract(dTstart);

            double elapsedHours = TS.TotalHours;

            double wgt = AnestheticRecords.GetPatWgtKgs(anestheticRecordNum);

            int conversionFactor = GetConverstionFactor(anesthMedName);

            // Start 10:00 and end 11:30 give 1.5 hours. With 70 kg, a dose of 2 and a name such as
            // "Drug 1000", the result is 1.5 × 70 × 2 / 1000 = 0.21.
            return elapsedHours * wgt * pumpMedDose / conversionFactor;
        }

        public static double CalculateTotalLoadingDose(long anestheticRecordNum, string anesthMedName, int pumpNum, string pumpStartTime, string pumpEndTime, double pumpMedDose, int loadingDoseInterval)
        {
            double wgt = AnestheticRecords.GetPatWgtKgs(anestheticRecordNum);

            int conversionFactor = GetConverstionFactor(anesthMedName);

            // The result is pumpMedDose divided by the factor from the name. For example, 50 / 10
            // = 5.
            return pumpMedDose / conversionFactor;
        }

        public static int GetConverstionFactor(string anesthMedName)
        {
            // Takes the second space-separated word of the name as an integer, for example 1000
            // from "Drug 1000". A name with no space throws IndexOutOfRangeException, and a second
            // word that is not a number throws FormatException.
            return Convert.ToInt32(anesthMedName.Split(' ')[1]);
        }

        public static string GetPumpStartTime(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
            }

            // Returns the stored start time as text, in whatever format it was saved.
            string command = "SELECT PumpStartTime FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = " + SOut.Int(pumpNum);
            return DataCore.GetScalar(command);
        }

        public static string GetPumpEndTime(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
            }

            // Returns the stored end time as text. It is empty or absent until UpdatePumpEndTime
            // or UpdatePumpParams sets it.
            string command = "SELECT PumpEndTime FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = " + SOut.Int(pumpNum);
            return DataCore.GetScalar(command);
        }

        public static bool IsRunning(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetBool(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
            }
            string command = "SELECT PumpIsRunning FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = " + SOut.Int(pumpNum);
            // Reads the same column as GetPumpStatus but has no catch, so a value SIn.Bool cannot
            // read goes to the caller.
            return SIn.Bool(DataCore.GetScalar(command));
        }

        public static void SetPumpStatus(long anestheticRecordNum, int pumpNum, bool pumpIsRunning)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum, pumpIsRunning);
                return;
            }

            // Changes only the running flag of one pump in one record.
            string command = "UPDATE anesthpumps SET PumpIsRunning = " + SOut.Bool(pumpIsRunning) +
                " WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = " + SOut.Int(pumpNum);

            DataCore.GetScalar(command);
        }

        public static bool GetPumpStatus(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetBool(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
            }
            string command = "SELECT PumpIsRunning FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = " + SOut.Int(pumpNum);

            bool result = false;
            try
            {
                // The flag is read as an integer and then turned into a bool, with 0 giving false
                // and any other number true. Any failure leaves the result false.
                int intResult = Convert.ToInt32(DataCore.GetScalar(command));
                result = Convert.ToBoolean(intResult);
            }
            catch { }
            return result;

        }


        public static void InsertPumpParams(long anestheticRecordNum, string pumpMed, double pumpMedQty, string pumpRate,
                                            string pumpStartTime, bool pumpIsRunning, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpMed, pumpMedQty, pumpRate, pumpStartTime, pumpIsRunning, pumpNum);
                return;
            }

            // REPLACE INTO removes a row that clashes on a unique key and inserts this one, so no
            // duplicate-key error occurs. Columns not listed, such as PumpEndTime, take their
            // defaults on the new row.
            string command = "REPLACE INTO anesthpumps(AnestheticRecordNum, PumpMedName, PumpNum, PumpMedQty, PumpMedRate,PumpStartTime, PumpIsRunning) " +
                "VALUES(" + SOut.Long(anestheticRecordNum) + ",'" + SOut.String(pumpMed) + "'," + SOut.Double(pumpNum) + "," + SOut.Double(pumpMedQty) + ",'" + SOut.String(pumpRate) + "', '"
                + SOut.String(pumpStartTime) + "', " + SOut.Bool(pumpIsRunning) + ")";

            DataCore.GetScalar(command);
        }

        public static void UpdatePumpParams(long anestheticRecordNum, int pumpNum, string pumpMedName, double pumpQty, string pumpRate, string pumpStartTime, string pumpEndTime, bool pumpIsRunning)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum, pumpMedName, pumpQty, pumpRate, pumpStartTime, pumpEndTime, pumpIsRunning);
                return;
            }

            // Also a REPLACE, but it writes the end time too, so all the pump's listed columns are
            // set from the arguments.
            string command = "REPLACE INTO anesthpumps (AnestheticRecordNum, PumpNum, PumpMedName, PumpMedQty, PumpMedRate, PumpStartTime, PumpEndTime, PumpIsRunning) " +
                "VALUES (" + SOut.Long(anestheticRecordNum) + ", " + SOut.Int(pumpNum) + ", '" + SOut.String(pumpMedName) + "', " +
                SOut.Double(pumpQty) + ",  '" + SOut.String(pumpRate) + "', '" + SOut.String(pumpStartTime) +
                "', '" + SOut.String(pumpEndTime) + "', " + SOut.Bool(pumpIsRunning) + ")";

            DataCore.GetScalar(command);
        }

        public static void UpdatePumpParams(long anestheticRecordNum, int pumpNum, string pumpEndTime, bool pumpIsRunning)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum, pumpEndTime, pumpIsRunning);
                return;
            }

            // A plain UPDATE that changes only the end time and the running flag, and keeps the
            // medicine, quantity, rate and start time.
            string command = "UPDATE anesthpumps SET PumpEndTime = '" + SOut.String(pumpEndTime) +
                "',PumpIsRunning = " + SOut.Bool(pumpIsRunning) +
                " WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) +
                " AND PumpNum = " + SOut.Int(pumpNum);

            DataCore.GetScalar(command);
        }

        public static void UpdatePumpEndTime(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
                return;
            }

            string endTime = string.Empty;
            string timeType = AnesthPrefs.GetTimeType();
            // The end time uses the same two formats as InsertAnesthMedDose, chosen by the
            // time-type preference.
            if (timeType == "TimeStandard")
            {
                endTime = MiscData.GetNowDateTime().ToString("MM/dd/yyyy HH:mm:ss tt");
            }
            else
            {
                endTime = MiscData.GetNowDateTime().ToString("d MMM yyyy HH:mm:ss");
            }

            // The update runs only when pumpNum is between 1 and 4, and then only once. Any other
            // pump number changes nothing.
            for (int i = 1; i < 5; i++)
            {
                if (i == pumpNum)
                {
                    string command = "UPDATE anesthpumps SET PumpEndTime = '" + SOut.String(endTime) + "' WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = @PumpNum";

                    DataCore.GetScalar(command, new MySqlParameter("@PumpNum", pumpNum));
                }
            }
        }

        public static void UpdatePumpMedDose(string pumpMedName, int pumpNum, long anesthMedNum, string pumpMedQty, string pumpRate, string doseTimeStamp, long anestheticRecordNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), pumpMedName, pumpNum, anesthMedNum, pumpMedQty, pumpRate, doseTimeStamp, anestheticRecordNum);
                return;
            }

            // QtyGiven is set from the string pumpMedQty. The row is found by medicine number,
            // record and the bound pump number.
            string command = "UPDATE anesthmedsgiven SET AnesthMedName\t\t='" + SOut.String(pumpMedName) +
                    "' ,QtyGiven\t\t\t='" + SOut.String(pumpMedQty) +
                    "' ,PumpRate\t\t='" + SOut.String(pumpRate) +
                    "' ,DoseTimeStamp\t\t='" + SOut.String(doseTimeStamp) +
                    "'WHERE AnesthMedNum = " + SOut.Long(anesthMedNum) +
                    " AND AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = @PumpNum";

            DataCore.GetScalar(command, new MySqlParameter("@PumpNum", pumpNum));
        }

        public static void DeletePumpParams(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
                return;
            }

            // Deletes the pump's settings row for one record. Its dose rows in anesthmedsgiven are
            // left alone.
            string command = "DELETE FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) +
            " AND PumpNum = " + SOut.Int(pumpNum);

            DataCore.GetScalar(command);
        }

        public static void DeletePumpDoses(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
                return;
            }

            // Deletes one row only: the pump's dose with the largest DoseTimeStamp. MySQL allows
            // ORDER BY and LIMIT on a single-table DELETE.
            string command = "DELETE FROM anesthmedsgiven WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) +
                " AND PumpNum = " + SOut.Int(pumpNum) + " ORDER BY DoseTimeStamp DESC LIMIT 1";
            DataCore.GetScalar(command);

        }

        public static long GetPumpMedNum(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetLong(MethodBase.GetCurrentMethod(), anesthMedName);
            }

            // Looks up the number by exact name in the catalog table anesthmedsinventory.
            string command = "SELECT AnestheticMedNum FROM anesthmedsinventory WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "'";

            return Convert.ToInt64(DataCore.GetScalar(command));
        }

        public static string GetPumpMedName(long anestheticRecordNum, int pumpNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetString(MethodBase.GetCurrentMethod(), anestheticRecordNum, pumpNum);
            }

            string command = "SELECT PumpMedName FROM anesthpumps WHERE AnestheticRecordNum = " + SOut.Long(anestheticRecordNum) + " AND PumpNum = @PumpNum";

            string pumpMedName = string.Empty;
            try
            {
                pumpMedName = DataCore.GetScalar(command, new MySqlParameter("@PumpNum", pumpNum));
                // Keeps the text before the first space, so "Drug 1000" gives "Drug". A name with
                // no space makes Substring throw, but the full name was already stored, so "Drug"
                // returns as it is.
                pumpMedName = pumpMedName.Substring(0, pumpMedName.IndexOf(" "));
            }
            catch
            {
            }

            return pumpMedName;
        }

        public static int GetDilutionFactor(string anesthMedName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetInt(MethodBase.GetCurrentMethod(), anesthMedName);
            }

            // Reads the factor from the first count row with this name, from any location, and
            // converts it with Convert.ToInt32.
            string command = "SELECT DilutionFactor FROM anesthmedsinventorycount WHERE AnesthMedName = '" + SOut.String(anesthMedName) + "'";

            return Convert.ToInt32(DataCore.GetScalar(command));
        }

        public static void DeletePumpMedDose(long anesthMedNum)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), anesthMedNum);
                return;
            }

            // Deletes every dose row with this medicine number, in every anesthetic record.
            string command = "DELETE FROM anesthmedsgiven WHERE AnestheticMedNum = " + SOut.Long(anesthMedNum);

            DataCore.GetScalar(command);
        }


        public static bool ShowHidden(string locationName)
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetBool(MethodBase.GetCurrentMethod(), locationName);
            }

            // The location name is turned into its number, and that location's ShowHiddenMeds flag
            // is read.
            long LocationNum = AnesthLocations.GetLocationNumByLocationName(locationName);
            string command = "SELECT ShowHiddenMeds from anesthlocation WHERE LocationNum = '" + SOut.Long(LocationNum) + "'";
            return SIn.Bool(DataCore.GetScalar(command));
        }

        ///<summary></summary>
        public static bool ShowHiddenMeds()
        {
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetBool(MethodBase.GetCurrentMethod());
            }

            // Has no location filter, unlike ShowHidden.
            string command = "SELECT ShowHiddenMeds from anesthlocation";

            // The flag of the first row the query returns.
            return SIn.Bool(DataCore.GetScalar(command));
        }


        public static string GetAnesthMedName(int quickButtonClicked, long locationNum)
        {
            // The column name is built from the button number, so 3 reads QuickButton3. The number
            // is an int, so only digits are appended. This method has no role check.
            string command = "SELECT QuickButton" + quickButtonClicked.ToString() + " FROM anesthquickbuttons WHERE LocationNum = " + locationNum.ToString();
            return DataCore.GetScalar(command);
        }

        public static double GetAnesthMedDose(int quickButtonClicked, long locationNum)
        {
            string command = "SELECT Dose" + quickButtonClicked.ToString() + " FROM anesthquickbuttons WHERE LocationNum = " + locationNum.ToString();
            return Convert.ToDouble(DataCore.GetScalar(command));
        }
    }
}
