/*
 * Pairs a DML query object with its InstructionType; despite its name, QueryString holds an
 * IDmlQuery, not text.
 */
using Ellano.Data.Sql;
using Ellano.Data.Enums;

namespace Ellano.Platform.Apps.Providers
{
    public class Query
    {
        public IDmlQuery QueryString { get; set; }
        public InstructionType InstructionType { get; set; }

        public Query(IDmlQuery QueryString ,InstructionType InstructionType)
        {
            this.QueryString = QueryString;
            this.InstructionType = InstructionType;

        }
    }
}
