namespace Ellano.Data.Enums
{
    /// <summary>
    /// What an Alter does with a column. The second set are the names the doc type screens use
    /// for the same actions.
    /// </summary>
    public enum ModifyType
    {
        Add = 1,
        AddIfNotExists = 2,
        Rename = 3,
        AlterNotNull = 4,
        AlterUnique = 5,
        Modify = 6,
        AlterConstraintPkName = 7,
        AlterConstraintPkDrop = 8,
        Primary_Key = Add,
        Not_null = AlterNotNull,
        Unique = AlterUnique,
        Alter = Modify,
        Delete = AlterConstraintPkName,
        BeforeAdd = AlterConstraintPkDrop,
    }
}
