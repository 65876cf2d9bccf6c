// Stand-in for the host program's database layer (namespace DataConnectionBase), written from
// its callers in this tree: it does the real work against the database through MySql.Data.
using System;
using System.Data;
using System.Globalization;
using MySql.Data.MySqlClient;

namespace DataConnectionBase {
	///<summary>The host's database access, on the one connection string that the host sets when it connects.</summary>
	public class DataCore {
		public static string ConnectionString;

		public static DataTable GetTable(string command,params MySqlParameter[] parameters) {
			DataTable table=new DataTable();
			Run(command,parameters,cmd => new MySqlDataAdapter(cmd).Fill(table));
			return table;
		}

		///<summary>The first column of the first row as text: null when there is no row, "" for NULL.</summary>
		public static string GetScalar(string command,params MySqlParameter[] parameters) {
			object retVal=null;
			Run(command,parameters,cmd => retVal=cmd.ExecuteScalar());
			return retVal?.ToString();
		}

		///<summary>Rows affected, or the new row's auto-increment key when getInsertID is set.</summary>
		public static long NonQ(string command,bool getInsertID,params MySqlParameter[] parameters) {
			long retVal=0;
			Run(command,parameters,cmd => {
				retVal=cmd.ExecuteNonQuery();
				if(getInsertID) {
					retVal=cmd.LastInsertedId;
				}
			});
			return retVal;
		}

		public static long NonQ(string command,params MySqlParameter[] parameters) {
			return NonQ(command,false,parameters);
		}

		private static void Run(string command,MySqlParameter[] parameters,Action<MySqlCommand> action) {
			using(MySqlConnection con=new MySqlConnection(ConnectionString)) {
				con.Open();
				MySqlCommand cmd=new MySqlCommand(command,con);
				cmd.Parameters.AddRange(parameters);
				action(cmd);
			}
		}
	}

	///<summary>Text from the database to values; empty text gives 0, false or "".</summary>
	public class SIn {
		public static long Long(string myString) {
			return Long(myString,false);
		}

		///<summary>With hasExceptions, text that is not a number throws; otherwise it gives 0.</summary>
		public static long Long(string myString,bool hasExceptions) {
			if(string.IsNullOrEmpty(myString)) {
				return 0;
			}
			long retVal;
			if(long.TryParse(myString,NumberStyles.Integer,CultureInfo.InvariantCulture,out retVal) || !hasExceptions) {
				return retVal;
			}
			throw new FormatException("Not a number: "+myString);
		}

		public static double Double(string myString) {
			return string.IsNullOrEmpty(myString) ? 0 : double.Parse(myString,CultureInfo.InvariantCulture);
		}

		public static string String(string myString) {
			return myString ?? "";
		}

		public static bool Bool(string myString) {
			return myString=="1" || string.Equals(myString,"true",StringComparison.OrdinalIgnoreCase);
		}
	}

	///<summary>Values to text for SQL.</summary>
	public class SOut {
		public static string Long(long myLong) {
			return myLong.ToString(CultureInfo.InvariantCulture);
		}

		public static string Int(int myInt) {
			return myInt.ToString(CultureInfo.InvariantCulture);
		}

		///<summary>Always with a period, whatever the culture, as SQL needs. doRounding keeps two decimal places.</summary>
		public static string Double(double myDouble,bool doRounding=false,bool doUseEnUSFormat=true) {
			return (doRounding ? Math.Round(myDouble,2) : myDouble).ToString(CultureInfo.InvariantCulture);
		}

		public static string Bool(bool myBool) {
			return myBool ? "1" : "0";
		}

		///<summary>Escapes backslash and quote for MySQL. Null throws, as any string method on null does.</summary>
		public static string String(string myString) {
			return myString.Replace("\\","\\\\").Replace("'","\\'");
		}
	}
}
