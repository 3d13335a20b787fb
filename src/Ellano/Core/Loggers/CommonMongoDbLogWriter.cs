/*
 * A MongoDbLogWriter fixed to database id 0, using the connection name nsdb_0.
 */
using Ellano.Configurations;
using Ellano.Dependency;

namespace Ellano.Core.Loggers
{
    public class CommonMongoDbLogWriter : MongoDbLogWriter, ILogWriter
    {
        public CommonMongoDbLogWriter() : base(0)
        {            
        }
    }
}
