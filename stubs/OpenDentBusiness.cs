// Stand-in for the host program's business layer (namespace OpenDentBusiness), written from its
// callers in this tree. The host's middle-tier server is not here: only direct clients run.
using System;
using System.Data;
using System.Reflection;
using DataConnectionBase;
using MySql.Data.MySqlClient;

namespace OpenDentBusiness {
	///<summary>Base of the record classes.</summary>
	[Serializable]
	public class TableBase {
		public bool IsNew;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class CrudColumnAttribute : Attribute {
		public bool IsPriKey { get; set; }
	}

	public enum MiddleTierRole {
		ClientDirect,
		ClientMT,
		ServerMT
	}

	public class RemotingClient {
		public static MiddleTierRole MiddleTierRole=MiddleTierRole.ClientDirect;
	}

	///<summary>Forwards a call to the host's middle-tier server, which is not here.</summary>
	public class Meth {
		public static void GetVoid(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		public static long GetLong(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		public static bool GetBool(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		public static int GetInt(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		public static string GetString(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		public static DataTable GetTable(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		public static T GetObject<T>(MethodBase methodBase,params object[] parameters) {
			throw NotHere(methodBase);
		}

		private static NotSupportedException NotHere(MethodBase methodBase) {
			return new NotSupportedException("The middle-tier server is not here; "+methodBase.Name+" runs only on a direct connection.");
		}
	}

	public class Cache {
		public static DataTable GetTableRemotelyIfNeeded(MethodBase methodBase,string command) {
			return DataCore.GetTable(command);
		}
	}

	public class PrefC {
		public static bool RandomKeys {
			get { return false; }
		}
	}

	public class ReplicationServers {
		private static Random random=new Random();

		///<summary>A random positive key not yet used in that column.</summary>
		public static long GetKey(string tablename,string field) {
			byte[] bytes=new byte[8];
			while(true) {
				random.NextBytes(bytes);
				long key=BitConverter.ToInt64(bytes,0)&long.MaxValue;
				if(key>0 && DataCore.GetScalar("SELECT 1 FROM "+tablename+" WHERE "+field+"=@key",new MySqlParameter("@key",key))==null) {
					return key;
				}
			}
		}
	}

	public class MiscData {
		///<summary>The database server's time.</summary>
		public static DateTime GetNowDateTime() {
			return Convert.ToDateTime(DataCore.GetTable("SELECT NOW()").Rows[0][0]);
		}
	}
}
