using System;
using System.IO;
using System.Reflection;
using System.Xml;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using Xunit;

// The tests share one database, remade by each test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Makes a fresh database from the schema and the host's provider table, with root's password
    /// from the service's own config file, and points DataCore at it.
    /// </summary>
    public static class TestDatabase
    {
        public const string Name = "talrolio_test";

        public static string ConnectionString;

        public static void Create()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(folder, "BelroVioConfig.xml"));
            string password = BelroVio.Crypto4.Decrypt(config.SelectSingleNode("//MySQLRootPassword").InnerText);
            string server = "Server=localhost; Uid=root; Password='" + password + "'; SSLMode=None";
            Run(server, "DROP DATABASE IF EXISTS " + Name + "; CREATE DATABASE " + Name);
            ConnectionString = server + "; Database=" + Name;
            Run(ConnectionString, File.ReadAllText(Path.Combine(folder, "schema.sql")) + File.ReadAllText(Path.Combine(folder, "provider.sql")));
            DataCore.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Calls the internal compare-and-update Update(updated, old) of a class in TalroLio.Crud.
        /// </summary>
        public static void UpdateFromOld<T>(string crud, T updated, T old)
        {
            typeof(T).Assembly.GetType("TalroLio.Crud." + crud).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(T), typeof(T) }, null)
                .Invoke(null, new object[] { updated, old });
        }

        private static void Run(string connectionString, string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }
}
