using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using MongoDB.Bson;
using Xunit;
using MongoDbContext = Ellano.Data.DbProviders.MongoDbProvider.DbContext;

namespace Ellano.Tests.Data
{
    /// <summary>
    /// The document store through the program's own provider, against the MongoDB stand-in on
    /// 127.0.0.1:27017 (scripts/services.sh), registered as StartupBase does.
    /// </summary>
    public class NoSqlTests
    {
        private readonly ConnectionInfo _connection;
        private readonly INsDbContext _context;

        public NoSqlTests()
        {
            string id = "nosqltest" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string dbName = "ellano_" + id;
            DbRegistry.RegisterDatabase("nsdb_" + id, "mongodb://127.0.0.1:27017/{{mongo_db}}".Replace("{{mongo_db}}", dbName), dbName);
            DependencyConfig.GetContainer().RegisterType<INsDbContext, MongoDbContext>();
            _context = DependencyConfig.Resolve<INsDbContext>();
            _connection = new ConnectionInfo { DatabaseId = id };
        }

        private object Insert(string title, int rank)
        {
            var saved = (IDictionary<string, object>)_context.Insert(_connection, "Notes", "noteid",
                new Dictionary<string, object> { { "title", title }, { "rank", rank }, { "createddate", DateTime.UtcNow } });
            return saved["noteid"];
        }

        [Fact]
        public async Task DocumentIsSavedFoundUpdatedCountedAndDeleted()
        {
            var firstId = Insert("alpha", 1);
            Insert("alpha", 2);
            Insert("beta", 3);

            var sort = new SortList();
            sort.Add("rank", SortOrder.Asc);
            var found = _context.GetList<BsonDocument>(_connection, "Notes", Exp.Eq("title", "alpha"), null, 0, 0, sort);
            Assert.Equal(new[] { 1, 2 }, found.Select(d => d["rank"].AsInt32));

            await _context.UpdateAsync(_connection, "Notes", Exp.Eq("noteid", firstId), new Dictionary<string, object> { { "title", "gamma" } });
            var updated = await _context.GetAsync<BsonDocument>(_connection, "Notes", Exp.Eq("noteid", firstId), null);
            Assert.Equal("gamma", updated["title"].AsString);
            Assert.Equal(1, updated["statusid"].AsInt32);

            Assert.Equal(2, _context.Count(_connection, "Notes", Exp.Ge("rank", 2)));
            _context.Delete(_connection, "Notes", Exp.Eq("noteid", firstId));
            Assert.Equal(2, await _context.CountAsync(_connection, "Notes", Exp.Empty));
            Assert.Null(await _context.GetAsync<BsonDocument>(_connection, "Notes", Exp.Eq("noteid", firstId), null));
        }
    }
}
