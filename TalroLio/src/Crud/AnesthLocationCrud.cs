/*
 * Reads, writes and deletes rows of the anesthlocation table, turning each result row into an
 * AnesthLocation through TableToList, which all three select methods share. On a middle-tier
 * client, the key-based methods forward the call through Meth with the current method and its
 * arguments, while the raw-SQL selects throw instead. Insert also seeds inventory: once the new
 * row's LocationNum is known, it copies each anesthmedsinventory row into anesthmedsinventorycount
 * under that LocationNum. One Update overload writes every column and the other writes only the
 * columns that differ from an old copy.
 */
using CodeBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using DataConnectionBase;
using OpenDentBusiness;

namespace TalroLio.Crud{
	internal class AnesthLocationCrud {
		///<summary>Gets one AnesthLocation object from the database using the primary key.  Returns null if not found.</summary>
		internal static AnesthLocation SelectOne(long locationNum) {
			// The role check comes before any SQL is built, so a client never queries the database
			// itself; the server runs this same method with locationNum and returns the object.
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				return Meth.GetObject<AnesthLocation>(MethodBase.GetCurrentMethod(),locationNum);
			}
			// The key goes into the text through SOut.Long, so the statement matches at most the
			// rows with that exact numeric LocationNum.
			string command="SELECT * FROM anesthlocation"
				+" WHERE LocationNum = "+SOut.Long(locationNum);
			List<AnesthLocation> list=TableToList(DataCore.GetTable(command));
			// No match gives an empty list and a null result, not an exception, so callers must
			// test for null.
			if(list.Count==0) {
				return null;
			}
			return list[0];
		}

		///<summary>Gets one AnesthLocation object from the database using a query.</summary>
		internal static AnesthLocation SelectOne(string command) {
			// An arbitrary command cannot be forwarded the way a key can, so a client gets an
			// exception whose message carries the query text.
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			List<AnesthLocation> list=TableToList(DataCore.GetTable(command));
			if(list.Count==0) {
				return null;
			}
			// If the command returns several rows, only the first is kept and the rest are
			// dropped.
			return list[0];
		}

		///<summary>Gets a list of AnesthLocation objects from the database using a query.</summary>
		internal static List<AnesthLocation> SelectMany(string command) {
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				throw new ApplicationException("Not allowed to send sql directly.  Rewrite the calling class to not use this query:\r\n"+command);
			}
			// An empty result gives an empty list, never null.
			List<AnesthLocation> list=TableToList(DataCore.GetTable(command));
			return list;
		}

		///<summary>Converts a DataTable to a list of objects.</summary>
		internal static List<AnesthLocation> TableToList(DataTable table) {
			List<AnesthLocation> retVal=new List<AnesthLocation>();
			AnesthLocation anesthLocation;
			// Columns are looked up by name, so their order in the SELECT does not matter, but
			// each of the fifteen named columns must be present or the row indexer throws.
			for(int i=0;i<table.Rows.Count;i++) {
				anesthLocation=new AnesthLocation();
				anesthLocation.LocationNum     = SIn.Long  (table.Rows[i]["LocationNum"].ToString(),true);
				anesthLocation.LocationName    = SIn.String(table.Rows[i]["LocationName"].ToString());
				anesthLocation.Phone           = SIn.String(table.Rows[i]["Phone"].ToString());
				anesthLocation.PhoneExt        = SIn.String(table.Rows[i]["PhoneExt"].ToString());
				anesthLocation.Fax             = SIn.String(table.Rows[i]["Fax"].ToString());
				anesthLocation.Email           = SIn.String(table.Rows[i]["Email"].ToString());
				anesthLocation.Addr1           = SIn.String(table.Rows[i]["Addr1"].ToString());
				anesthLocation.Addr2           = SIn.String(table.Rows[i]["Addr2"].ToString());
				anesthLocation.City            = SIn.String(table.Rows[i]["City"].ToString());
				anesthLocation.State           = SIn.String(table.Rows[i]["State"].ToString());
				anesthLocation.Zip             = SIn.String(table.Rows[i]["Zip"].ToString());
				anesthLocation.Contact         = SIn.String(table.Rows[i]["Contact"].ToString());
				anesthLocation.WebSite         = SIn.String(table.Rows[i]["WebSite"].ToString());
				anesthLocation.Notes           = SIn.String(table.Rows[i]["Notes"].ToString());
				anesthLocation.Hidden          = SIn.Bool  (table.Rows[i]["Hidden"].ToString());
				retVal.Add(anesthLocation);
			}
			return retVal;
		}

		///<summary>Inserts one AnesthLocation into the database.  Returns the new priKey.</summary>
		internal static long Insert(AnesthLocation anesthLocation) {
			// Passing false means the key comes from the database or from the random-key source,
			// never from the object.
			return Insert(anesthLocation,false);
		}
		///<summary>Inserts one AnesthLocation into the database.  Provides option to use the existing priKey.</summary>
		internal static long Insert(AnesthLocation anesthlocation, bool useExistingPK) {
			// Both arguments are forwarded, so the server makes the same key decision the caller
			// asked for.
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),anesthlocation,useExistingPK);
			}
			// With random keys on and no existing key requested, a key is fetched before the
			// INSERT is built and overwrites whatever LocationNum the object held.
			if(!useExistingPK && PrefC.RandomKeys) {
				anesthlocation.LocationNum=ReplicationServers.GetKey("anesthlocation","LocationNum");
			}
			string command="INSERT INTO anesthlocation (";
			// The column list and the value list test the same condition, so LocationNum appears
			// in both or in neither. The two tests must change together or the column and value
			// counts will not match.
			if(useExistingPK || PrefC.RandomKeys) {
				command+="LocationNum,";
			}
			command+="LocationName,Phone,PhoneExt,Fax,Email,Addr1,Addr2,City,State,Zip,Contact,WebSite,Notes,Hidden) VALUES(";
			if(useExistingPK || PrefC.RandomKeys) {
				command+=SOut.Long(anesthlocation.LocationNum)+",";
			}
			command+=
				 "'"+SOut.String(anesthlocation.LocationName)+"',"
				+"'"+SOut.String(anesthlocation.Phone)+"',"
				+"'"+SOut.String(anesthlocation.PhoneExt)+"',"
				+"'"+SOut.String(anesthlocation.Fax)+"',"
				+"'"+SOut.String(anesthlocation.Email)+"',"
				+"'"+SOut.String(anesthlocation.Addr1)+"',"
				+"'"+SOut.String(anesthlocation.Addr2)+"',"
				+"'"+SOut.String(anesthlocation.City)+"',"
				+"'"+SOut.String(anesthlocation.State)+"',"
				+"'"+SOut.String(anesthlocation.Zip)+"',"
				+"'"+SOut.String(anesthlocation.Contact)+"',"
				+"'"+SOut.String(anesthlocation.WebSite)+"',"
				+"'"+SOut.String(anesthlocation.Notes)+"',"
				+    SOut.Bool  (anesthlocation.Hidden)+")";
			// When the key is already set, the statement just runs. Otherwise the value NonQ
			// returns when asked with true becomes the object's LocationNum.
			if(useExistingPK || PrefC.RandomKeys) {
				DataCore.NonQ(command);
			}
			else {
				anesthlocation.LocationNum=DataCore.NonQ(command,true);
			}
			// This runs only after the key is settled, because every copied inventory row is
			// stamped with the new LocationNum.
			command="SELECT * FROM anesthmedsinventory";
			DataTable table=Cache.GetTableRemotelyIfNeeded(MethodBase.GetCurrentMethod(),command);
			// One count row is made per medication. An empty anesthmedsinventory table leaves the
			// new location with no count rows and still returns its key.
			AnesthMedsInventory[] anesthMed=new AnesthMedsInventory[table.Rows.Count];
			for(int i=0;i<table.Rows.Count;i++) {
				anesthMed[i]=new AnesthMedsInventory();
				// Fields are read by column position 0 through 5, not by name, so this relies on
				// anesthmedsinventory's column order matching these six fields.
				anesthMed[i].AnestheticMedNum=SIn.Long(table.Rows[i][0].ToString(),true);
				anesthMed[i].AnesthMedName=SIn.String(table.Rows[i][1].ToString());
				anesthMed[i].AnesthHowSupplied=SIn.String(table.Rows[i][2].ToString());
				anesthMed[i].QtyOnHand=SIn.String(table.Rows[i][3].ToString());
				anesthMed[i].DEASchedule=SIn.String(table.Rows[i][4].ToString());
				anesthMed[i].IsInhalAgent=SIn.Bool(table.Rows[i][5].ToString());
				// Only seven columns are given, so ItemNum and the flags not listed here take
				// whatever the table supplies. For a new location with key 7 and three
				// medications, three rows are inserted, each with LocationNum '7'.
				command="INSERT INTO anesthmedsinventorycount"
				+"(AnestheticMedNum,AnesthMedName,AnesthHowSupplied,QtyOnHand,LocationNum,DEASchedule,IsInhalAgent)"
				+"values('"+anesthMed[i].AnestheticMedNum.ToString()+"',"
				+"'"+SOut.String(anesthMed[i].AnesthMedName)
				+"','"+SOut.String(anesthMed[i].AnesthHowSupplied)
				+"','"+SOut.String(anesthMed[i].QtyOnHand)
				+"','"+SOut.Long(anesthlocation.LocationNum)+"',"
				+"'"+SOut.String(anesthMed[i].DEASchedule)+"',"
				+"'"+SOut.Bool(anesthMed[i].IsInhalAgent)+"')";
				DataCore.NonQ(command);
			}
			// The key is returned after the seeding inserts, and is also left on the passed
			// object.
			return anesthlocation.LocationNum;
		}

		///<summary>Updates one AnesthLocation in the database.</summary>
		internal static void Update(AnesthLocation anesthlocation){
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),anesthlocation);
				return;
			}
			// Every column except LocationNum is written whether or not it changed, and the row is
			// found by LocationNum alone.
			string command="UPDATE anesthlocation SET "
				+"LocationName = '"        +SOut.String(anesthlocation.LocationName)+"', "
				+"Phone = '"               +SOut.String(anesthlocation.Phone)+"', "
				+"PhoneExt = '"            +SOut.String(anesthlocation.PhoneExt)+"', "
				+"Fax = '"                 +SOut.String(anesthlocation.Fax)+"', "
				+"Email = '"               +SOut.String(anesthlocation.Email)+"', "
				+"Addr1 = '"               +SOut.String(anesthlocation.Addr1)+"', "
				+"Addr2 = '"               +SOut.String(anesthlocation.Addr2)+"', "
				+"City  = '"               +SOut.String(anesthlocation.City)+"', "
				+"State = '"               +SOut.String(anesthlocation.State)+"', "
				+"Zip   = '"               +SOut.String(anesthlocation.Zip)+"', "
				+"Contact   = '"           +SOut.String(anesthlocation.Contact)+"', "
				+"WebSite  = '"            +SOut.String(anesthlocation.WebSite)+"', "
				+"Notes  = '"              +SOut.String(anesthlocation.Notes)+"', "
				+"Hidden = '"       +SOut.Bool(anesthlocation.Hidden)+"' "
				+"WHERE LocationNum = "+SOut.Long(anesthlocation.LocationNum);
			// If no row has that key, nothing is changed and no error is raised here.
			DataCore.NonQ(command);
		}

		///<summary>Updates one AnesthLocation in the database.  Uses an old object to compare to, and only alters changed fields.  This prevents collisions and concurrency problems in heavily used tables.</summary>
		internal static void Update(AnesthLocation anesthlocation,AnesthLocation oldAnesthLocation) {
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),anesthlocation,oldAnesthLocation);
				return;
			}
			// command collects "column = value" pairs, and a comma is added only once a pair is
			// already present. For example, if only Phone and City differ, the result is "UPDATE
			// anesthlocation SET Phone = '…',City = '…' WHERE LocationNum = n".
			string command="";
			// A changed LocationNum is written too, but the WHERE clause below uses the new
			// object's LocationNum.
			if(anesthlocation.LocationNum != oldAnesthLocation.LocationNum) {
				if(command!="") { command+=",";}
				command+="LocationNum = "+SOut.Long(anesthlocation.LocationNum)+"";
			}
			if(anesthlocation.LocationName != oldAnesthLocation.LocationName) {
				if(command!="") { command+=",";}
				command+="LocationName = '"+SOut.String(anesthlocation.LocationName)+"'";
			}
			if(anesthlocation.Phone != oldAnesthLocation.Phone) {
				if(command!="") { command+=",";}
				command+="Phone = '"+SOut.String(anesthlocation.Phone)+"'";
			}
			if(anesthlocation.PhoneExt != oldAnesthLocation.PhoneExt) {
				if(command!="") { command+=",";}
				command+="PhoneExt = '"+SOut.String(anesthlocation.PhoneExt)+"'";
			}
			if(anesthlocation.Fax != oldAnesthLocation.Fax) {
				if(command!="") { command+=",";}
				command+="Fax = '"+SOut.String(anesthlocation.Fax)+"'";
			}
			if(anesthlocation.Email != oldAnesthLocation.Email) {
				if(command!="") { command+=",";}
				command+="Email = '"+SOut.String(anesthlocation.Email)+"'";
			}
			if(anesthlocation.Addr1 != oldAnesthLocation.Addr1) {
				if(command!="") { command+=",";}
				command+="Addr1 = '"+SOut.String(anesthlocation.Addr1)+"'";
			}
			if(anesthlocation.Addr2 != oldAnesthLocation.Addr2) {
				if(command!="") { command+=",";}
				command+="Addr2 = '"+SOut.String(anesthlocation.Addr2)+"'";
			}
			if(anesthlocation.City != oldAnesthLocation.City) {
				if(command!="") { command+=",";}
				command+="City = '"+SOut.String(anesthlocation.City)+"'";
			}
			if(anesthlocation.State != oldAnesthLocation.State) {
				if(command!="") { command+=",";}
				command+="State = '"+SOut.String(anesthlocation.State)+"'";
			}
			if(anesthlocation.Zip != oldAnesthLocation.Zip) {
				if(command!="") { command+=",";}
				command+="Zip = '"+SOut.String(anesthlocation.Zip)+"'";
			}
			if(anesthlocation.Contact != oldAnesthLocation.Contact) {
				if(command!="") { command+=",";}
				command+="Contact = '"+SOut.String(anesthlocation.Contact)+"'";
			}
			if(anesthlocation.WebSite != oldAnesthLocation.WebSite) {
				if(command!="") { command+=",";}
				command+="WebSite = '"+SOut.String(anesthlocation.WebSite)+"'";
			}
			if(anesthlocation.Notes != oldAnesthLocation.Notes) {
				if(command!="") { command+=",";}
				command+="Notes = '"+SOut.String(anesthlocation.Notes)+"'";
			}
			if(anesthlocation.Hidden != oldAnesthLocation.Hidden) {
				if(command!="") { command+=",";}
				command+="Hidden = '"+SOut.Bool(anesthlocation.Hidden)+"'";
			}
			// If no field differs, no statement is sent at all.
			if(command=="") {
				return;
			}
			command="UPDATE anesthlocation SET "+command
				+" WHERE LocationNum = "+SOut.Long(anesthlocation.LocationNum);
			DataCore.NonQ(command);
		}


		///<summary>Deletes one AnesthLocation from the database.</summary>
		internal static void Delete(long locationNum) {
			if(RemotingClient.MiddleTierRole==MiddleTierRole.ClientMT) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),locationNum);
				return;
			}
			// Only the location row is removed; the anesthmedsinventorycount rows that Insert
			// created for it are not touched here.
			string command="DELETE FROM anesthlocation"
				+" WHERE LocationNum = "+SOut.Long(locationNum);
			DataCore.NonQ(command);
		}

	}
}
