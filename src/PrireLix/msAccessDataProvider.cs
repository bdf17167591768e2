using System;
using System.Data.OleDb;
using System.IO;
using System.Reflection;

namespace PrireLix
{
    /// <summary>
    /// Opens the MS Access database DorleRix.accdb under ContentType.ApplicationDataPath, which
    /// holds the Image_Url table of sent files.
    /// </summary>
    public static class msAccessDataProvider
    {
        /// <summary>
        /// Returns a new, closed connection. The Image_Url table is created when it is missing:
        /// Access refuses CREATE TABLE for a table that exists, and that refusal is passed over.
        /// On Windows a missing DorleRix.accdb is first created empty through the ADOX catalog,
        /// whose connection is then closed, since Access's provider opens only a file that exists.
        /// </summary>
        public static OleDbConnection dbConnection()
        {
            string dbPath = Path.Combine(FennoLio.Data.ContentType.ApplicationDataPath, "DorleRix.accdb");
            string connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + dbPath;
            OleDbConnection connection = new OleDbConnection(connectionString);
            try
            {
                if (!File.Exists(dbPath) && Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    Type catalogType = Type.GetTypeFromProgID("ADOX.Catalog");
                    object catalog = Activator.CreateInstance(catalogType);
                    catalogType.InvokeMember("Create", BindingFlags.InvokeMethod, null, catalog, new object[] { connectionString });
                    object activeConnection = catalogType.InvokeMember("ActiveConnection", BindingFlags.GetProperty, null, catalog, null);
                    activeConnection.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, activeConnection, null);
                }
                connection.Open();
                OleDbCommand command = new OleDbCommand("CREATE TABLE Image_Url (Id COUNTER PRIMARY KEY, uRL MEMO, frame_Id TEXT(255), user_Token TEXT(255), ImgHashCode TEXT(64))", connection);
                command.ExecuteNonQuery();
            }
            catch
            {

            }
            finally
            {
                connection.Close();
            }
            return connection;
        }
    }
}
