// Replaces the report server: the store of DataSet XML files that the service classes read and write.
using System;
using System.Configuration;
using System.Data;
using System.IO;

namespace wsTrekkerWinServices
{
    /// <summary>
    /// One DataSet XML file (with schema) per table in the store folder. The folder is the environment variable
    /// TREKKER_SERVER_STORE, else appSettings "ServerStore", else "ServerStore" beside the executable. A table file
    /// that is missing is copied from the Seed folder shipped beside this assembly, or made empty from the
    /// schema the caller gives.
    /// </summary>
    internal static class ServerStore
    {
        /// <summary>Serialises every read and write: the forms call the services from a worker thread too.</summary>
        internal static readonly object Sync = new object();

        internal static string Folder
        {
            get
            {
                string lvFolder = Environment.GetEnvironmentVariable("TREKKER_SERVER_STORE");
                if (string.IsNullOrEmpty(lvFolder))
                {
                    lvFolder = ConfigurationManager.AppSettings["ServerStore"];
                }
                if (string.IsNullOrEmpty(lvFolder))
                {
                    lvFolder = "ServerStore";
                }
                lvFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lvFolder);
                Directory.CreateDirectory(lvFolder);
                return lvFolder;
            }
        }

        private static string SeedFile(string tableName)
        {
            string lvFile = Path.Combine(Path.GetDirectoryName(typeof(ServerStore).Assembly.Location), "Seed", tableName + ".xml");
            if (!File.Exists(lvFile))
            {
                lvFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seed", tableName + ".xml");
            }
            return lvFile;
        }

        /// <summary>Reads a table of the store (seeding it first when its file is missing).</summary>
        internal static DataTable Load(string tableName, Func<DataTable> emptyTable = null)
        {
            lock (Sync)
            {
                string lvFile = Path.Combine(Folder, tableName + ".xml");
                if (!File.Exists(lvFile))
                {
                    string lvSeed = SeedFile(tableName);
                    if (File.Exists(lvSeed))
                    {
                        File.Copy(lvSeed, lvFile);
                    }
                    else if (emptyTable != null)
                    {
                        DataTable lvEmpty = emptyTable();
                        lvEmpty.TableName = tableName;
                        Save(lvEmpty);
                        return lvEmpty;
                    }
                    else
                    {
                        throw new FileNotFoundException("The server store has no table " + tableName + ".", lvFile);
                    }
                }
                DataSet lvDs = new DataSet();
                lvDs.ReadXml(lvFile, XmlReadMode.ReadSchema);
                DataTable lvTable = lvDs.Tables[tableName];
                lvDs.Tables.Remove(lvTable);
                return lvTable;
            }
        }

        internal static bool Exists(string tableName)
        {
            return File.Exists(Path.Combine(Folder, tableName + ".xml")) || File.Exists(SeedFile(tableName));
        }

        /// <summary>Writes a table back to its file in the store.</summary>
        internal static void Save(DataTable table)
        {
            lock (Sync)
            {
                DataSet lvDs = new DataSet("ServerStore");
                DataTable lvCopy = table.Copy();
                lvCopy.TableName = table.TableName;
                lvDs.Tables.Add(lvCopy);
                string lvFile = Path.Combine(Folder, table.TableName + ".xml");
                lvDs.WriteXml(lvFile + ".tmp", XmlWriteMode.WriteSchema);
                if (File.Exists(lvFile))
                {
                    File.Delete(lvFile);
                }
                File.Move(lvFile + ".tmp", lvFile);
            }
        }

        internal static DataTable NewTable(params string[] columns)
        {
            DataTable lvTable = new DataTable();
            foreach (string lvColumn in columns)
            {
                lvTable.Columns.Add(lvColumn, typeof(string));
            }
            return lvTable;
        }

        /// <summary>Quotes a value for a DataTable.Select expression.</summary>
        internal static string Quote(object value)
        {
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }

        internal static DataSet AsDataSet(DataTable table)
        {
            DataSet lvDs = new DataSet();
            lvDs.Tables.Add(table);
            return lvDs;
        }
    }
}
