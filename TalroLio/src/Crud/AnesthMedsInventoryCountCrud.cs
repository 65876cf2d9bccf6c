/*
 * Reads and writes anesthmedsinventorycount, the per-location medication count rows that
 * AnesthLocationCrud.Insert seeds, mapping rows to AnesthMedsInventoryCount through TableToList
 * and back through ListToTable. Only the raw-SQL selects check the middle-tier role; insert,
 * update and delete always build and run SQL locally. Rows are matched in different ways by
 * different methods: the compare-based Update uses ItemNum, and the full Update uses AnesthMedName
 * plus LocationNum. UpdateAsEmergencyMed and Delete match on AnestheticMedNum alone, so they reach
 * that medication's rows at every location.
 */
using CodeBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataConnectionBase;
using OpenDentBusiness;

namespace TalroLio.Crud{
	internal class AnesthMedsInventoryCountCrud {

		///<summary>Gets one AnesthMedsInventoryCount object from the database using a query.</summary>
		internal static AnesthMedsInventoryCount SelectOne(string command) {
			// A client cannot forward raw SQL, so it gets an exception whose message contains the
			// query.
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<AnesthMedsInventoryCount> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			// Several matching rows yield only the first, and none yields null.
			return list[0];
		}

		///<summary>Gets a list of AnesthMedsInventoryCount objects from the database using a query.</summary>
		internal static List<AnesthMedsInventoryCount> SelectMany(string command) {
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			// An empty result gives an empty list, not null.
			List<AnesthMedsInventoryCount> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		internal static List<AnesthMedsInventoryCount> TableToList(DataTable table) {
			List<AnesthMedsInventoryCount> retVal=new List<AnesthMedsInventoryCount>();
			AnesthMedsInventoryCount anesthMedsInventoryCount;
			// All thirteen fields are read by column name, so each name must exist in the result
			// or the indexer throws.
			for(int i=0;i<table.Rows.Count;i++) {
				anesthMedsInventoryCount=new AnesthMedsInventoryCount();
				anesthMedsInventoryCount.ItemNum           = SIn.Long  (table.Rows[i]["ItemNum"].ToString(),true);
				anesthMedsInventoryCount.AnestheticMedNum  = SIn.Long  (table.Rows[i]["AnestheticMedNum"].ToString(),true);
				anesthMedsInventoryCount.AnesthMedName     = SIn.String(table.Rows[i]["AnesthMedName"].ToString());
				anesthMedsInventoryCount.AnesthHowSupplied = SIn.String(table.Rows[i]["AnesthHowSupplied"].ToString());
				anesthMedsInventoryCount.QtyOnHand         = SIn.String(table.Rows[i]["QtyOnHand"].ToString());
				anesthMedsInventoryCount.LocationNum       = SIn.Long  (table.Rows[i]["LocationNum"].ToString(),true);
				anesthMedsInventoryCount.DEASchedule       = SIn.String(table.Rows[i]["DEASchedule"].ToString());
				anesthMedsInventoryCount.IsEmergencyMed    = SIn.Bool  (table.Rows[i]["IsEmergencyMed"].ToString());
				anesthMedsInventoryCount.IsOralMed         = SIn.Bool  (table.Rows[i]["IsOralMed"].ToString());
				anesthMedsInventoryCount.IsInhalAgent      = SIn.Bool  (table.Rows[i]["IsInhalAgent"].ToString());
				anesthMedsInventoryCount.Hidden            = SIn.Bool  (table.Rows[i]["Hidden"].ToString());
				anesthMedsInventoryCount.IsPumpMed         = SIn.Bool  (table.Rows[i]["IsPumpMed"].ToString());
				anesthMedsInventoryCount.IsIVMed           = SIn.Bool  (table.Rows[i]["IsIVMed"].ToString());
				retVal.Add(anesthMedsInventoryCount);
			}
			return retVal;
		}

		///<summary>Converts a list of AnesthMedsInventoryCount into a DataTable.</summary>
		public static DataTable ListToTable(List<AnesthMedsInventoryCount> listAnesthMedsInventoryCount,string tableName="") {
			// A null or empty tableName falls back to "AnesthMedsInventoryCount".
			if(string.IsNullOrEmpty(tableName)) {
				tableName="AnesthMedsInventoryCount";
			}
			DataTable table=new DataTable(tableName);
			// Twelve columns are defined here; Hidden is not among them.
			table.Columns.Add("ItemNum");
			table.Columns.Add("AnestheticMedNum");
			table.Columns.Add("AnesthMedName");
			table.Columns.Add("AnesthHowSupplied");
			table.Columns.Add("QtyOnHand");
			table.Columns.Add("LocationNum");
			table.Columns.Add("DEASchedule");
			table.Columns.Add("IsEmergencyMed");
			table.Columns.Add("IsOralMed");
			table.Columns.Add("IsInhalAgent");
			table.Columns.Add("IsPumpMed");
			table.Columns.Add("IsIVMed");
			foreach(AnesthMedsInventoryCount anesthMedsInventoryCount in listAnesthMedsInventoryCount) {
				// Values are placed by position, so each array entry must follow the column order
				// above. Every value is the SOut-formatted form, not the raw field.
				table.Rows.Add(new object[] {
					SOut.Long  (anesthMedsInventoryCount.ItemNum),
					SOut.Long  (anesthMedsInventoryCount.AnestheticMedNum),
					SOut.String(anesthMedsInventoryCount.AnesthMedName),
					SOut.String(anesthMedsInventoryCount.AnesthHowSupplied),
					SOut.String(anesthMedsInventoryCount.QtyOnHand),
					SOut.Long  (anesthMedsInventoryCount.LocationNum),
					SOut.String(anesthMedsInventoryCount.DEASchedule),
					SOut.Bool  (anesthMedsInventoryCount.IsEmergencyMed),
					SOut.Bool  (anesthMedsInventoryCount.IsOralMed),
					SOut.Bool  (anesthMedsInventoryCount.IsInhalAgent),
					SOut.Bool  (anesthMedsInventoryCount.IsPumpMed),
					SOut.Bool  (anesthMedsInventoryCount.IsIVMed),
				});
			}
			return table;
		}

		///<summary>Inserts one AnesthMedsInventoryCount into the database.  Returns the new priKey.</summary>
		internal static long Insert(AnesthMedsInventoryCount anesthmedsinventorycount) {
			// false lets the database or the random-key source choose ItemNum.
			return Insert(anesthmedsinventorycount,false);
		}
		///<summary>Inserts one AnesthMedsInventoryCount into the database.  Provides option to use the existing priKey.</summary>
		internal static long Insert(AnesthMedsInventoryCount anesthmedsinventorycount,bool useExistingPK) {
			// With random keys on and no existing key requested, ItemNum is replaced before the
			// statement is built.
			if(!useExistingPK && PrefC.RandomKeys) {
				anesthmedsinventorycount.ItemNum=ReplicationServers.GetKey("anesthmedsinventorycount","ItemNum");
			}
			string command="INSERT INTO anesthmedsinventorycount (";
			// This test and the one for the value list must stay identical so that the columns and
			// values line up.
			if(useExistingPK || PrefC.RandomKeys) {
				command+="ItemNum,";
			}
			command+="AnestheticMedNum,AnesthMedName,AnesthHowSupplied,QtyOnHand,LocationNum,DEASchedule,IsEmergencyMed,IsOralMed,IsInhalAgent,Hidden,IsPumpMed,IsIVMed) VALUES(";
			if(useExistingPK || PrefC.RandomKeys) {
				command+=SOut.Long(anesthmedsinventorycount.ItemNum)+",";
			}
			// AnestheticMedNum and LocationNum are quoted like strings, while the five booleans
			// after DEASchedule go in unquoted.
			command+=
				     "'"+SOut.Long(anesthmedsinventorycount.AnestheticMedNum)+"',"
				+"'"+SOut.String(anesthmedsinventorycount.AnesthMedName)+"',"
				+"'"+SOut.String(anesthmedsinventorycount.AnesthHowSupplied)+"',"
				+"'"+SOut.String(anesthmedsinventorycount.QtyOnHand)+"',"
				+"'"+SOut.Long(anesthmedsinventorycount.LocationNum)+"',"
				+"'"+SOut.String(anesthmedsinventorycount.DEASchedule)+"',"
				+    SOut.Bool  (anesthmedsinventorycount.IsEmergencyMed)+","
				+    SOut.Bool  (anesthmedsinventorycount.IsOralMed)+","
				+    SOut.Bool  (anesthmedsinventorycount.IsInhalAgent)+","
				+    SOut.Bool  (anesthmedsinventorycount.Hidden)+","
				+    SOut.Bool  (anesthmedsinventorycount.IsPumpMed)+","
				+    SOut.Bool  (anesthmedsinventorycount.IsIVMed)+")";
			// Without a supplied key, the value NonQ returns when asked with true is stored as
			// ItemNum and returned.
			if(useExistingPK || PrefC.RandomKeys) {
				DataCore.NonQ(command);
			}
			else {
				anesthmedsinventorycount.ItemNum=DataCore.NonQ(command,true);
			}
			return anesthmedsinventorycount.ItemNum;
		}

		///<summary>Updates one AnesthMedsInventoryCount in the database.</summary>
		internal static long Update(AnesthMedsInventoryCount anesthmedsinventorycount) {
			// Nine columns are overwritten, while AnesthMedName and LocationNum only select rows,
			// so every row with that name at that location receives the same values. ItemNum and
			// AnestheticMedNum are never changed here.
			string command="UPDATE anesthmedsinventorycount SET "
				+"AnesthHowSupplied    = '"  +SOut.String(anesthmedsinventorycount.AnesthHowSupplied)+"' "+                 
				 ",QtyOnHand = '"+SOut.String(anesthmedsinventorycount.QtyOnHand)+"' "+
				 ",DEASchedule = '"+SOut.String(anesthmedsinventorycount.DEASchedule)+"' "+
				 ",IsEmergencyMed = "+SOut.Bool(anesthmedsinventorycount.IsEmergencyMed)+" "+
				 ",IsOralMed = "+SOut.Bool(anesthmedsinventorycount.IsOralMed)+" "+
				 ",IsInhalAgent = '"+SOut.Bool(anesthmedsinventorycount.IsInhalAgent)+"' "+
				 ",Hidden = "+SOut.Bool(anesthmedsinventorycount.Hidden)+" "+
				 ",IsIVMed = "+SOut.Bool(anesthmedsinventorycount.IsIVMed)+" "+
				 ",IsPumpMed = "+SOut.Bool(anesthmedsinventorycount.IsPumpMed)+" "+
				 "WHERE AnesthMedName = '"+SOut.String(anesthmedsinventorycount.AnesthMedName)+"' "+
				 "AND LocationNum = '"+SOut.Long(anesthmedsinventorycount.LocationNum)+"'";
			// Returns whatever NonQ yields for the statement.
			return DataCore.NonQ(command);
		}
		/// <summary>
		/// Sets only IsEmergencyMed, using the IsEmergencyMed argument rather than the object's
		/// field. Because there is no LocationNum condition, every location's row for that
		/// AnestheticMedNum changes.
		/// </summary>
		internal static long UpdateAsEmergencyMed(AnesthMedsInventoryCount anesthMedsInventoryCount,bool IsEmergencyMed) {
			string command="UPDATE anesthmedsinventorycount SET IsEmergencyMed = '"+SOut.Bool(IsEmergencyMed)+"' WHERE AnestheticMedNum = '"+anesthMedsInventoryCount.AnestheticMedNum.ToString()+"'";
			return DataCore.NonQ(command);
		}
		///<summary>Updates one AnesthMedsInventoryCount in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.</summary>
		internal static void Update(AnesthMedsInventoryCount anesthmedsinventorycount,AnesthMedsInventoryCount oldAnesthMedsInventoryCount) {
			// Builds a SET list from fields that differ from the old copy, comma-joined as they
			// are found. For example, if only QtyOnHand goes from "10" to "8", the statement
			// becomes "UPDATE anesthmedsinventorycount SET QtyOnHand = '8' WHERE ItemNum = 'n'".
			string command="";
			if(anesthmedsinventorycount.ItemNum != oldAnesthMedsInventoryCount.ItemNum) {
				if(command!=""){ command+=",";}
				command+="ItemNum = '"+SOut.Long(anesthmedsinventorycount.ItemNum)+"'";
			}
			if(anesthmedsinventorycount.AnestheticMedNum != oldAnesthMedsInventoryCount.AnestheticMedNum) {
				if(command!=""){ command+=",";}
				command+="AnestheticMedNum = '"+SOut.Long(anesthmedsinventorycount.AnestheticMedNum)+"'";
			}
			if(anesthmedsinventorycount.AnesthMedName != oldAnesthMedsInventoryCount.AnesthMedName) {
				if(command!=""){ command+=",";}
				command+="AnesthMedName = '"+SOut.String(anesthmedsinventorycount.AnesthMedName)+"'";
			}
			if(anesthmedsinventorycount.AnesthHowSupplied != oldAnesthMedsInventoryCount.AnesthHowSupplied) {
				if(command!=""){ command+=",";}
				command+="AnesthHowSupplied = '"+SOut.String(anesthmedsinventorycount.AnesthHowSupplied)+"'";
			}
			if(anesthmedsinventorycount.QtyOnHand != oldAnesthMedsInventoryCount.QtyOnHand) {
				if(command!=""){ command+=",";}
				command+="QtyOnHand = '"+SOut.String(anesthmedsinventorycount.QtyOnHand)+"'";
			}
			// LocationNum is the only column in this method written without quotes.
			if(anesthmedsinventorycount.LocationNum != oldAnesthMedsInventoryCount.LocationNum) {
				if(command!="") { command+=",";}
				command+="LocationNum = "+SOut.Long(anesthmedsinventorycount.LocationNum)+"";
			}
			if(anesthmedsinventorycount.DEASchedule != oldAnesthMedsInventoryCount.DEASchedule) {
				if(command!=""){ command+=",";}
				command+="DEASchedule = '"+SOut.String(anesthmedsinventorycount.DEASchedule)+"'";
			}
			if(anesthmedsinventorycount.IsEmergencyMed != oldAnesthMedsInventoryCount.IsEmergencyMed) {
				if(command!=""){ command+=",";}
				command+="IsEmergencyMed = '"+SOut.Bool(anesthmedsinventorycount.IsEmergencyMed)+"'";
			}
			if(anesthmedsinventorycount.IsOralMed != oldAnesthMedsInventoryCount.IsOralMed) {
				if(command!=""){ command+=",";}
				command+="IsOralMed = '"+SOut.Bool(anesthmedsinventorycount.IsOralMed)+"'";
			}
			if(anesthmedsinventorycount.IsInhalAgent != oldAnesthMedsInventoryCount.IsInhalAgent) {
				if(command!=""){ command+=",";}
				command+="IsInhalAgent = '"+SOut.Bool(anesthmedsinventorycount.IsInhalAgent)+"'";
			}
			if(anesthmedsinventorycount.Hidden!=oldAnesthMedsInventoryCount.Hidden) {
				if(command!="") {
					command+=",";
				}
				command+="Hidden = '"+SOut.Bool(anesthmedsinventorycount.Hidden)+"'";
			}
			if(anesthmedsinventorycount.IsPumpMed != oldAnesthMedsInventoryCount.IsPumpMed) {
				if(command!=""){ command+=",";}
				command+="IsPumpMed = '"+SOut.Bool(anesthmedsinventorycount.IsPumpMed)+"'";
			}
			if(anesthmedsinventorycount.IsIVMed != oldAnesthMedsInventoryCount.IsIVMed) {
				if(command!=""){ command+=",";}
				command+="IsIVMed = '"+SOut.Bool(anesthmedsinventorycount.IsIVMed)+"'";
			}
			
			// With no differences, nothing is sent.
			if(command=="") {
				return;
			}
			// The row is found by the new object's ItemNum, even when ItemNum itself was among the
			// changed fields.
			command="UPDATE anesthmedsinventorycount SET "+command
				+" WHERE ItemNum = '"+SOut.Long(anesthmedsinventorycount.ItemNum)+"'";
			DataCore.NonQ(command);
		}

		///<summary>Deletes one AnesthMedsInventoryCount from the database.</summary>
		internal static void Delete(long anestheticMedNum) {
			// Despite the method name, the match is on AnestheticMedNum, so the count rows for
			// that medication at every location are removed.
			string command="DELETE FROM anesthmedsinventorycount "
				+" WHERE AnestheticMedNum = '"+SOut.Long(anestheticMedNum)+"'";
			// The statement runs through GetScalar, and its result is discarded.
			DataCore.GetScalar(command);
		}

	}
}
