using System;

namespace Ellano.Platform.Data
{
    /// <summary>
    /// Names the table or view an info class is read from, and whether its rows belong to a user.
    /// A marker: the class's own GetQuery/__TableName do the reading.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EllanoAttribute : Attribute
    {
        public string TableName { get; }

        public bool IsUserBased { get; set; }

        public EllanoAttribute(string tableName)
        {
            TableName = tableName;
        }
    }
}
