/*
 * Maps anesthmedsinventory rows to AnesthMedsInventory objects and back. The select methods run
 * caller-written SQL through TableToList, while Insert, Update and Delete build parameterized
 * statements from one shared parameter set. Every method goes to the database directly through
 * DataCore, and the selects refuse to run on a middle-tier client.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using OpenDentBusiness;

namespace TalroLio.Crud{
	/// <summary>
	/// Data access for the medication inventory, one row per medication. The per-location stock
	/// rows share its column names, so TableToList reads those too.
	/// </summary>
	internal class AnesthMedsInventoryCrud {

		///<summary>Gets one AnesthMedsInventory object from the database using a query.</summary>
		internal static AnesthMedsInventory SelectOne(string command) {
			// A middle-tier client cannot run raw SQL, so the command text goes into the exception
			// message to point at the caller.
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<AnesthMedsInventory> list=TableToList(DataCore.GetTable(command));
			// With several matching rows only the first is returned; with none, callers get null.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets a list of AnesthMedsInventory objects from the database using a query.</summary>
		internal static List<AnesthMedsInventory> SelectMany(string command) {
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<AnesthMedsInventory> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		internal static List<AnesthMedsInventory> TableToList(DataTable table) {
			List<AnesthMedsInventory> retVal=new List<AnesthMedsInventory>();
			AnesthMedsInventory anesthMedsInventory;
			// Each column is read by name, so the source table needs all eleven of these columns
			// or the row indexer throws.
			for(int i=0;i<table.Rows.Count;i++) {
				anesthMedsInventory=new AnesthMedsInventory();
				// The key is read with hasExceptions set, so a key that is not a number throws
				// FormatException instead of becoming 0; an empty key still gives 0.
				anesthMedsInventory.AnestheticMedNum  = SIn.Long  (table.Rows[i]["AnestheticMedNum"].ToString(),true);
				anesthMedsInventory.AnesthMedName     = SIn.String(table.Rows[i]["AnesthMedName"].ToString());
				anesthMedsInventory.AnesthHowSupplied = SIn.String(table.Rows[i]["AnesthHowSupplied"].ToString());
				// QtyOnHand is kept as text, not as a number.
				anesthMedsInventory.QtyOnHand         = SIn.String(table.Rows[i]["QtyOnHand"].ToString());
				anesthMedsInventory.DEASchedule       = SIn.String(table.Rows[i]["DEASchedule"].ToString());
				// Flags are true only for 1 or for true in any letter case; anything else,
				// including empty, reads as false.
				anesthMedsInventory.IsEmergencyMed    = SIn.Bool  (table.Rows[i]["IsEmergencyMed"].ToString());
				anesthMedsInventory.IsOralMed         = SIn.Bool  (table.Rows[i]["IsOralMed"].ToString());
				anesthMedsInventory.IsInhalAgent      = SIn.Bool  (table.Rows[i]["IsInhalAgent"].ToString());
				anesthMedsInventory.Hidden            = SIn.Bool  (table.Rows[i]["Hidden"].ToString());
				anesthMedsInventory.IsPumpMed         = SIn.Bool  (table.Rows[i]["IsPumpMed"].ToString());
				anesthMedsInventory.IsIVMed           = SIn.Bool  (table.Rows[i]["IsIVMed"].ToString());
				retVal.Add(anesthMedsInventory);
			}
			return retVal;
		}

		///<summary>Inserts one AnesthMedsInventory into the database.  Returns the new priKey.</summary>
		internal static long Insert(AnesthMedsInventory anesthmedsinventory) {
			// The key column is left out of the statement, so the object's current
			// AnestheticMedNum plays no part in the insert.
			string command="INSERT INTO anesthmedsinventory (AnesthMedName,AnesthHowSupplied,QtyOnHand,DEASchedule,IsEmergencyMed,IsOralMed,IsInhalAgent,Hidden,IsPumpMed,IsIVMed) "
				+"VALUES(@AnesthMedName,@AnesthHowSupplied,@QtyOnHand,@DEASchedule,@IsEmergencyMed,@IsOralMed,@IsInhalAgent,@Hidden,@IsPumpMed,@IsIVMed)";
			// With getInsertID set, NonQ returns the new row's auto-increment value, which is
			// written back into the passed object as well as returned.
			anesthmedsinventory.AnestheticMedNum=DataCore.NonQ(command,true,Parameters(anesthmedsinventory));
			return anesthmedsinventory.AnestheticMedNum;
		}

		///<summary>Updates one AnesthMedsInventory in the database, found by AnestheticMedNum.  Returns the rows affected.</summary>
		internal static long Update(AnesthMedsInventory anesthmedsinventory) {
			string command="UPDATE anesthmedsinventory SET "
				+"AnesthMedName = @AnesthMedName,AnesthHowSupplied = @AnesthHowSupplied,QtyOnHand = @QtyOnHand,DEASchedule = @DEASchedule,"
				+"IsEmergencyMed = @IsEmergencyMed,IsOralMed = @IsOralMed,IsInhalAgent = @IsInhalAgent,Hidden = @Hidden,IsPumpMed = @IsPumpMed,IsIVMed = @IsIVMed "
				+"WHERE AnestheticMedNum = @AnestheticMedNum";
			// Every non-key column is overwritten from the object, so fields left at their default
			// values replace the stored ones.
			return DataCore.NonQ(command,Parameters(anesthmedsinventory));
		}

		///<summary>Deletes one AnesthMedsInventory from the database.</summary>
		internal static void Delete(long anestheticMedNum) {
			string command="DELETE FROM anesthmedsinventory WHERE AnestheticMedNum = @AnestheticMedNum";
			// Deleting a number that has no row affects nothing and raises no error.
			DataCore.NonQ(command,new MySqlParameter("@AnestheticMedNum",anestheticMedNum));
		}

		private static MySqlParameter[] Parameters(AnesthMedsInventory anesthmedsinventory) {
			return new MySqlParameter[] {
				new MySqlParameter("@AnestheticMedNum",anesthmedsinventory.AnestheticMedNum),
				new MySqlParameter("@AnesthMedName",anesthmedsinventory.AnesthMedName),
				new MySqlParameter("@AnesthHowSupplied",anesthmedsinventory.AnesthHowSupplied),
				new MySqlParameter("@QtyOnHand",anesthmedsinventory.QtyOnHand),
				new MySqlParameter("@DEASchedule",anesthmedsinventory.DEASchedule),
				new MySqlParameter("@IsEmergencyMed",anesthmedsinventory.IsEmergencyMed),
				new MySqlParameter("@IsOralMed",anesthmedsinventory.IsOralMed),
				new MySqlParameter("@IsInhalAgent",anesthmedsinventory.IsInhalAgent),
				new MySqlParameter("@Hidden",anesthmedsinventory.Hidden),
				new MySqlParameter("@IsPumpMed",anesthmedsinventory.IsPumpMed),
				new MySqlParameter("@IsIVMed",anesthmedsinventory.IsIVMed),
			};
		}

	}
}
