// Stands in for System.Data.OleDb.OleDbSchemaGuid (Windows only): the one schema 043 ExcelHelper asks for.
namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        // DBSCHEMA_TABLES: for a workbook, its sheets.
        public static readonly Guid Tables = new Guid("c8b522e7-5cf3-11ce-ade5-00aa0044773d");
    }
}
