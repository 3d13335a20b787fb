namespace Ellano.Data.Enums
{
    /// <summary>
    /// How the text given to a data context is run. The providers tell only plain SQL text from a
    /// stored procedure, so every text kind shares the value of Text and Procedure that of
    /// StoredProcedure.
    /// </summary>
    public enum InstructionType
    {
        Text = 1,
        TEXT = Text,
        Sql = Text,
        Select = Text,
        Query = Text,
        QueryString = Text,
        Insert = Text,
        Update = Text,
        StoredProcedure = 2,
        Procedure = StoredProcedure,
    }
}
