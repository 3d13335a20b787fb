namespace Ellano.Data.Grouping
{
    using Ellano.Data.Sql;

    /// <summary>
    /// Marked serializable so it can travel inside serialized query definitions.
    /// </summary>
    [Serializable()]
    public class GroupBy
    {
        public string PropertyName { get; set; }

        /// <summary>
        /// Initializes a new GroupBy for the Column
        /// </summary>
        /// <param name="Column"></param>
        public GroupBy(string Column)
        {
            // The column name is stored as given, with no check for null or empty.
            this.PropertyName = Column;
        }

        /// <summary>
        /// Groups the column in a GroupBy 
        /// </summary>
        /// <param name="column">Column from which to perform the group by</param>
        /// <returns>GroupBy that performs the group by</returns>                
        public static GroupBy Column(string column)
        {
            return new GroupBy(column);
        }


        /// <summary>
        /// Uses the default SQL dialect.
        /// </summary>
        public override string ToString()
        {
            return ToString(SqlDialect.Default());
        }

        public string ToString(ISqlDialect dialect)
        {
            String retVal = "";

            return retVal;
        }
    }
}
