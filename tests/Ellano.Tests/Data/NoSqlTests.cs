/*
 * Runs the document repository that BaseManager resolves as "NsDbRepository" against MongoDB, for
 * a tenant made up per test-class instance. Each instance registers the tenant's databases and the
 * data layer, then resolves the repository. The test saves three notes, lists them by filter and
 * sort, updates one, counts matches through GetOptions by table name alone, deletes one and counts
 * again.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Security.Principal;
using Xunit;
using MongoDbContext = Ellano.Data.DbProviders.MongoDbProvider.DbContext;

namespace Ellano.Tests.Data
{
    /// <summary>
    /// The document repository as BaseManager resolves it ("NsDbRepository"), on the MongoDB provider,
    /// against the MongoDB stand-in on 127.0.0.1:27017 (scripts/services.sh).
    /// </summary>
    public class NoSqlTests
    {
        /// <summary>
        /// __TableName names the collection the notes go to, and __PkColumn makes NoteId the key;
        /// the test expects a save to fill NoteId in.
        /// </summary>
        public class NoteEntity : BaseEntity, IEntity<string>
        {
            public string __Id { get; set; }
            public string NoteId { get; set; }
            public string Title { get; set; }
            public int Rank { get; set; }
            public string __TableName => "EllanoTests_Notes";
            public string __PkColumn => "NoteId";
        }

        private readonly IRepository _repository;
        private readonly AppIdentity _identity;

        public NoSqlTests()
        {
            // A tenant of its own: its relational and document databases registered as the
            // program registers a tenant's, the document one under a name unique to this test.
            long tenantId = Random.Shared.NextInt64(1_000_000_000, long.MaxValue);
            string dbName = "ellano_nosqltest_" + tenantId;
            DbRegistry.RegisterDatabase(tenantId.ToString(), "Host=127.0.0.1;Database=" + dbName, dbName);
            // The document database is registered under "nsdb_" plus the tenant id, and the
            // {{mongo_db}} placeholder in the connection string is replaced by the same unique
            // name.
            DbRegistry.RegisterDatabase("nsdb_" + tenantId, "mongodb://127.0.0.1:27017/{{mongo_db}}".Replace("{{mongo_db}}", dbName), dbName);

            var container = DependencyConfig.GetContainer();
            container.RegisterType<IRepository, NsDbRepository>("NsDbRepository");
            container.RegisterType<IDbContext, Ellano.Data.DbProviders.PgSqlDbProvider.DbContext>();
            container.RegisterType<INsDbContext, MongoDbContext>();
            // Resolve comes last, after the repository and both contexts are in the container.
            _repository = DependencyConfig.Resolve<IRepository>("NsDbRepository");
            _identity = new AppIdentity { TenantId = tenantId, UserId = 7 };
        }

        private async Task<NoteEntity> Save(string title, int rank)
        {
            // __IsNewEntity = true makes SaveAsync add a document rather than update one.
            var note = new NoteEntity { Title = title, Rank = rank, __IsNewEntity = true };
            return (await _repository.SaveAsync(ActionRequest.NewRequest(_identity), note)).Result;
        }

        [Fact]
        public async Task DocumentIsSavedFoundUpdatedCountedAndDeleted()
        {
            var first = await Save("alpha", 1);
            await Save("alpha", 2);
            await Save("beta", 3);
            Assert.False(string.IsNullOrEmpty(first.NoteId));

            var sort = new SortList();
            sort.Add("Rank", SortOrder.Asc);
            var found = await _repository.GetListAsync<NoteEntity>(SelectRequest.NewRequest(_identity).Filter(Exp.Eq("Title", "alpha")).SortBy(sort));
            // Only the two "alpha" notes match, and the ascending sort on Rank orders them 1, 2.
            Assert.Equal(new[] { 1, 2 }, found.Select(n => n.Rank));
            // createdby is expected to come from the identity's UserId, 7.
            Assert.Equal(7, found[1].createdby);

            first.Title = "gamma";
            // Setting this to false turns the save into an update of the stored note, so no fourth
            // note is added.
            first.__IsNewEntity = false;
            await _repository.SaveAsync(ActionRequest.NewRequest(_identity), first);
            var updated = await _repository.GetAsync<NoteEntity>(SelectRequest.NewRequest(_identity), first.NoteId);
            Assert.Equal("gamma", updated.Title);

            var options = new GetOptions { TableName = "EllanoTests_Notes" };
            // After the update, the ranks are 1 (gamma), 2 and 3, so Rank >= 2 matches two notes.
            Assert.Equal(2, (await _repository.GetListAsync(SelectRequest.NewRequest(_identity).Filter(Exp.Ge("Rank", 2)), options)).Count);

            await _repository.DeleteAsync<NoteEntity>(ActionRequest.NewRequest(_identity), first.NoteId);
            Assert.Null(await _repository.GetAsync<NoteEntity>(SelectRequest.NewRequest(_identity), first.NoteId));
            // Deleting the first note leaves the two notes ranked 2 and 3.
            Assert.Equal(2, (await _repository.GetListAsync(SelectRequest.NewRequest(_identity), options)).Count);
        }
    }
}
