// Stands in for System.Data.OleDb.OleDbCommand (Windows only): the members 043 ExcelHelper calls.
namespace System.Data.OleDb
{
    public class OleDbCommand
    {
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }
    }
}
