/*
 * Reads and writes rows of the anesthlocation table and the anesthprovider link table, and finds
 * provider numbers by abbreviation in the provider table. Most database methods first check the
 * middle-tier role. As a ClientMT they hand the current method and its arguments to Meth and
 * return its result; otherwise they run SQL through DataCore or AnesthLocationCrud. Two static
 * lists hold shared state: RefreshCache fills the private AnesthLocationsC.Listt through
 * FillCache, and Refresh fills Listtt, each keeping only rows whose Hidden flag is false.
 * GetLocationName and GetLocationNumByLocationName rebuild their list on each call before scanning
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using OpenDentBusiness;
using TalroLio.Crud;

namespace TalroLio {
	public class AnesthLocations {
		///<summary>Used in GetTableRemotelyIfNeeded.</summary>
		public static AnesthLocation locationCur;

		public static List<AnesthMedsInventory> Listt;
		
		/// <summary>
		/// Filled by Refresh with non-hidden rows that carry only LocationNum, LocationName and
		/// Hidden; every other field keeps its default.
		/// </summary>
		public static List<AnesthLocation> Listtt;

		///<summary>Refreshes the cache and returns it as a DataTable.</summary>
		public static DataTable RefreshCache() {
			// Rows are ordered by name, so the cached list built from them keeps that order.
			string command="SELECT * FROM anesthlocation ORDER BY LocationName";
			DataTable table=Cache.GetTableRemotelyIfNeeded(MethodBase.GetCurrentMethod(),command);
			// The table is named before FillCache reads it and before it is returned to the
			// caller.
			table.TableName="AnesthLocation";
			FillCache(table);
			return table;
		}

		public static void FillCache(DataTable table) {
			//No need to check RemotingRole; no call to db.
            AnesthLocationsC.Listt=new List<AnesthLocation>();
			for(int i=0;i<table.Rows.Count;i++){
                // The shared locationCur is reassigned for each row, so after the loop it holds
                // the last row read, hidden or not; on an empty table it keeps its earlier value.
                locationCur=new AnesthLocation();
                locationCur.IsNew=false;
                // Columns are read by position 0 to 14, so this mapping depends on the column
                // order that SELECT * returns.
                locationCur.LocationNum=SIn.Long(table.Rows[i][0].ToString());
                locationCur.LocationName=SIn.String(table.Rows[i][1].ToString());
                locationCur.Phone=SIn.String(table.Rows[i][2].ToString());
                locationCur.PhoneExt=SIn.String(table.Rows[i][3].ToString());
				locationCur.Fax=SIn.String(table.Rows[i][4].ToString());
				locationCur.Email=SIn.String(table.Rows[i][5].ToString());
				locationCur.Addr1=SIn.String(table.Rows[i][6].ToString());
				locationCur.Addr2=SIn.String(table.Rows[i][7].ToString());
				locationCur.City=SIn.String(table.Rows[i][8].ToString());
				locationCur.State=SIn.String(table.Rows[i][9].ToString());
				locationCur.Zip=SIn.String(table.Rows[i][10].ToString());
                locationCur.Contact=SIn.String(table.Rows[i][11].ToString());
                locationCur.WebSite=SIn.String(table.Rows[i][12].ToString());
                locationCur.Notes=SIn.String(table.Rows[i][13].ToString());
                locationCur.Hidden=SIn.Bool(table.Rows[i][14].ToString());
                // Hidden locations are read but left out of the list, so lookups against the cache
                // treat them as missing.
                if (!locationCur.Hidden)
                {
                    AnesthLocationsC.Listt.Add(locationCur);
                }          
            }

        }

        public static List<AnesthLocation> Refresh()
        {
            DataTable table = GetLocationsTable();

            // Listtt is replaced on each call, and the same list object is returned, so callers
            // and the static field share it.
            Listtt = new List<AnesthLocation>();
            AnesthLocation anesthCur;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                anesthCur = new AnesthLocation();
                anesthCur.LocationNum = SIn.Long(table.Rows[i][0].ToString());
                anesthCur.LocationName = SIn.String(table.Rows[i][1].ToString());
               anesthCur.Hidden = SIn.Bool(table.Rows[i][14].ToString());
                if (!anesthCur.Hidden)
                {
                    Listtt.Add(anesthCur);
                }               
            }
            return Listtt;
        }

        public static DataTable GetLocationsTable()
        {            
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetTable(MethodBase.GetCurrentMethod());
            }
            // Unlike RefreshCache, this query has no ORDER BY, so Refresh's list follows whatever
            // order the database returns.
            string command = "SELECT * from anesthlocation";
            DataTable table = DataCore.GetTable(command);
            return table;

        }

        public static void FillCacheFromTable(DataTable table) {
			//No need to check RemotingRole; no call to db.
			FillCache(table);
		}
		
		#region CachePattern

		private class AnesthLocationsC{
			///<summary>A list of all Locations.</summary>
			public static List<AnesthLocation> Listt;
		}

       
		#endregion

		public static AnesthLocation CreateObject(long LocationNum){
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<AnesthLocation>(MethodBase.GetCurrentMethod(), LocationNum);
            }                
            return AnesthLocationCrud.SelectOne(LocationNum);
        }

		public static List<AnesthLocation> CreateObjects(){
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<List<AnesthLocation>>(MethodBase.GetCurrentMethod());
            }

            // Same query as RefreshCache, but hidden rows are kept and neither static list is
            // touched.
            string command = "SELECT * FROM anesthlocation ORDER BY LocationName";

            return AnesthLocationCrud.SelectMany(command);
        }

        public static List<AnesthLocation> GetAnesthLocations(List<long> LocationNums)
        {
            if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                return Meth.GetObject<List<AnesthLocation>>(MethodBase.GetCurrentMethod(),LocationNums);
            }

            // FIND_IN_SET matches LocationNum against one comma-joined parameter; for example
            // [3,7] becomes "3,7" and selects rows 3 and 7, while an empty list gives an empty
            // string and matches no row.
            string command = "SELECT * FROM anesthlocation WHERE FIND_IN_SET(LocationNum, @LocationNums) ORDER BY LocationName";

            return AnesthLocationCrud.TableToList(DataCore.GetTable(command, new MySqlParameter("@LocationNums", string.Join(",", LocationNums))));
        }

        public static long Insert(AnesthLocation location)
        {
            if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                // In the client role the returned key is also written onto the passed object
                // before it is returned.
                location.LocationNum = Meth.GetLong(MethodBase.GetCurrentMethod(), location);
                return location.LocationNum;
            }
            return AnesthLocationCrud.Insert(location);
        }

        public static void Update(AnesthLocation location){
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
                Meth.GetVoid(MethodBase.GetCurrentMethod(), location);
            }
            else
                AnesthLocationCrud.Update(location);
        }

        public static void Delete(long locationNum){
            if (RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT)
            {
            	Meth.GetVoid(MethodBase.GetCurrentMethod(), locationNum);
				// Returning here keeps the client from also running the local delete.
				return;
            }
            AnesthLocationCrud.Delete(locationNum);
        }

		public static long GetLocationNum(string locationName) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),locationName);
			}

			string command = "SELECT LocationNum FROM anesthlocation WHERE LocationName = '"+DataConnectionBase.SOut.String(locationName)+"'";

			return Convert.ToInt64(DataCore.GetScalar(command));
		}

		/// <summary>
		/// This overload searches anesthprovider rather than anesthlocation, giving the location
		/// linked to a provider; with several links the scalar takes the first row returned.
		/// </summary>
		public static long GetLocationNum(long provNum) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),provNum);
			}

			string command = "SELECT LocationNum FROM anesthprovider WHERE ProviderNum = '" + DataConnectionBase.SOut.Long(provNum) + "'";

			return Convert.ToInt64(DataCore.GetScalar(command));
		}

		public static long GetLocationNumByLocationName(string locationName){
			long num = 0;
			// Refresh rebuilds Listtt here, so each call reads the database. The loop has no
			// break, so with duplicate names the last match wins, and a hidden or unknown name
			// yields 0.
			Refresh();
            for (int i = 0; i < Listtt.Count; i++)
            {
                if (Listtt[i].LocationName == locationName)
                {
                    num = Listtt[i].LocationNum;
                }
            }

			return num;
		}

		public static Boolean GetLocationNumFromProvTable(long providerNum, long locationNum)
		{
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetBool(MethodBase.GetCurrentMethod(),providerNum,locationNum);
			}
			string command = "SELECT LocationNum FROM anesthprovider WHERE ProviderNum = '"+providerNum.ToString()+"' AND LocationNum = '"+locationNum.ToString()+"'";

			try
			{
				// The parameter is reused to hold the query result. A nonzero result means the
				// link exists; any exception from the query or the conversion gives false.
				locationNum = Convert.ToInt64(DataCore.GetScalar(command));
				if(locationNum != 0)
				{
					return true;
				}else{
					return false;
				}
			}
			catch
			{
				return false;
			}

			
		}

		public static long GetLocationNumFromProvTableLong(long providerNum, long locationNum)
		{
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),providerNum,locationNum);
			}
			string command = "SELECT LocationNum FROM anesthprovider WHERE ProviderNum = '"+DataConnectionBase.SOut.Long(providerNum)+"' AND LocationNum = '"+DataConnectionBase.SOut.Long(locationNum)+"'";
			try	
			{
				// Because the WHERE clause fixes LocationNum, a found row returns the same number
				// that was passed in, and an exception yields 0.
				locationNum = Convert.ToInt64(DataCore.GetScalar(command));
			}
			catch
			{
				locationNum=0;
			}
			return locationNum;
		}

		public static long GetProviderNum(long locationNum) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),locationNum);
			}

			string command = "SELECT ProviderNum FROM anesthprovider WHERE LocationNum = '" + DataConnectionBase.SOut.Long(locationNum) + "'";

			// With several providers at one location, the scalar takes the first row returned.
			return Convert.ToInt64(DataCore.GetScalar(command));
		}

		public static bool IsProvider(long provNum, long locationNum) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetBool(MethodBase.GetCurrentMethod(),provNum,locationNum);
			}
			try {
				string command = "SELECT * FROM anesthprovider WHERE ProviderNum = '"+DataConnectionBase.SOut.Long(provNum)+"' "
					+"AND LocationNum = '"+DataConnectionBase.SOut.Long(locationNum)+"'";
				// The scalar is the first column of the first matching row; any non-empty text
				// counts as a link, and an exception, such as ToString on a null result, gives
				// false.
				string retVal = DataCore.GetScalar(command).ToString();
				if(retVal!=string.Empty) {
					return true;
				}
				return false;
			}
			catch {
				return false;
			}
		}

		public static string GetLocationName(long locationNum)
		{
			// RefreshCache rebuilds the cache first. Hidden or unknown numbers yield an empty
			// string, and with duplicate numbers the last match wins.
			RefreshCache();
            string name = string.Empty;
			for (int i = 0; i < AnesthLocationsC.Listt.Count; i++)
            {
                if (AnesthLocationsC.Listt[i].LocationNum == locationNum)
                {
                    name = AnesthLocationsC.Listt[i].LocationName;
                }
            }

			return name;
		}

		public static long GetAnesthProviderNum(string provName) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),provName);
			}
			string abbr=provName;
			// The name is cut at hyphens to get the abbreviation: "AB-CD-Smith" has three parts
			// and gives "AB-CD", "AB-Smith" gives "AB", and "AB" stays "AB".
			string[] abbrParse=abbr.Split('-');
			if(abbrParse.Length>2) {
				abbr=abbrParse[0]+"-"+abbrParse[1];
			}
			else {
				abbr=abbrParse[0];
			}
			long num;
			string command="SELECT ProvNum FROM provider WHERE Abbr = '"+SOut.String(abbr)+"'";
			try {
				// Any failure in the query or conversion is turned into 0 rather than thrown.
				num=Convert.ToInt64(DataCore.GetScalar(command));
			}
			catch {
				num=0;
			}

			return num;
		}

		public static long GetProvNum(string provName) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				return Meth.GetLong(MethodBase.GetCurrentMethod(),provName);
			}
			string abbr=provName;
			// Same abbreviation parsing as GetAnesthProviderNum, but with no try block, so query
			// or conversion errors reach the caller.
			string[] abbrParse=abbr.Split('-');
			if(abbrParse.Length>2) {
				abbr=abbrParse[0]+"-"+abbrParse[1];
			}
			else {
				abbr=abbrParse[0];
			}
			string command="SELECT ProvNum FROM provider WHERE Abbr = '"+SOut.String(abbr)+"'";
			return Convert.ToInt64(DataCore.GetScalar(command));
		}


		public static void InsertLocation(long provNum, string locationName) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),provNum,locationName);
				return;
			}

			// When the name is not found, GetLocationNum returns 0, and no row is inserted.
			long locationNum = GetLocationNum(locationName);
			if(locationNum == 0) {
				return;
			}
			// No check is made for an existing link, so each call with a found name adds one row.
			string command = "INSERT INTO anesthprovider (ProviderNum,LocationNum) VALUES("
				+ "'"+DataConnectionBase.SOut.Long(provNum)+"', "
				+ "'"+DataConnectionBase.SOut.Long(locationNum)+"')";

			DataCore.NonQ(command);
		}

		public static void DeleteLocation(long provNum, string locationName) {
			if(RemotingClient.MiddleTierRole == MiddleTierRole.ClientMT) {
				Meth.GetVoid(MethodBase.GetCurrentMethod(),provNum,locationName);
				return;
			}
			long locationNum=GetLocationNum(locationName);
			// Removes every anesthprovider row matching both the provider and the location found
			// by name.
			string command = "DELETE FROM anesthprovider WHERE ProviderNum = '"+DataConnectionBase.SOut.Long(provNum)+"' AND LocationNum = '"+DataConnectionBase.SOut.Long(locationNum)+"'";

			DataCore.GetScalar(command);
		}

		public static long GetLocationCount() {
			List<AnesthLocation> locations = AnesthMeds.CreateObjects();
			return locations.Count;
		}

		public static long GetSupplierIDNum(long locationNum) {
			// No lookup is made: the location number itself is returned, so 5 gives 5.
			return locationNum;
		}
	}
}
