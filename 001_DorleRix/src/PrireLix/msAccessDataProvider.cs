using System.Data.OleDb;
using System.IO;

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
        /// </summary>
        public static OleDbConnection dbConnection()
        {
            string dbPath = Path.Combine(FennoLio.Data.ContentType.ApplicationDataPath, "DorleRix.accdb");
            OleDbConnection connection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + dbPath);
            try
            {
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
