using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Security.Principal;
using Microsoft.Extensions.Configuration;
using Ellano.Tests.Web;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;
using PgDbContext = Ellano.Data.DbProviders.PgSqlDbProvider.DbContext;

namespace Ellano.Tests.Data
{
    [Table("test_items")]
    public class ItemEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// The key property maps to the ItemId column, which the bigserial identity fills, and the
        /// first save test expects SaveAsync to set it on the entity.
        /// </summary>
        [Key, Column("ItemId"), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long __Id { get; set; }
        public string __PkColumn => "itemid";
        public string __TableName => "test_items";
        /// <summary>
        /// The other table columns, such as statusid and tenantid, are not declared here; the seed
        /// and the tests reach them through BaseEntity.
        /// </summary>
        public string name { get; set; }
        public string category { get; set; }
        public int amount { get; set; }
        public DateTime duedate { get; set; }
        public string note { get; set; }
    }

    /// <summary>
    /// A PostgreSQL database of its own (tenant 90007), with the items the filter cases read. The database
    /// registry is the whole test process's: the id is one the program's own tenants (numbered from 1) never get.
    /// </summary>
    public class DataFixture
    {
        /// <summary>
        /// Mixes a single quote, double quotes, a comment marker and a semicolon, so a value
        /// spliced into the SQL text unescaped would break or change the statement.
        /// </summary>
        public const string Quoted = "O'Brien \"q\" -- ;";
        private const string Server = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres;";

        public DataFixture()
        {
            var conn = Server + $"Database={TestDb.Data}";
            // The forced drop ends any sessions still open on a database left by an earlier run,
            // so each run starts from an empty one.
            Sql("postgres", $"drop database if exists {TestDb.Data} with (force); create database {TestDb.Data}");
            Sql(TestDb.Data, @"create table test_items (itemid bigserial primary key, name varchar(100), category varchar(10), amount int,
                duedate timestamp, note text, versionguid text, createddate timestamp, createdby bigint, lastupdateddate timestamp,
                lastupdatedby bigint, statusid int, latid numeric, lngid numeric, sourceid bigint, remoteid text, ownerid bigint,
                ipaddress text, deviceid bigint, tenantid bigint);
                create table test_categories (code varchar(10), label varchar(20));
                insert into test_categories values ('a', 'First'), ('b', 'Second'), ('c', 'Third');");
            ConfigurationRegistry.Config(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:common"] = conn }).Build());
            // Registered under "90007", the same id the identities below carry as TenantId and the
            // raw queries pass as DatabaseId.
            DbRegistry.RegisterDatabase("90007", conn, TestDb.Data);
            DependencyConfig.GetContainer().RegisterType<IDbContext, PgDbContext>();

            var request = ActionRequest.NewRequest(new AppIdentity("tester", 1) { TenantId = 90007 });
            var repository = new Repository();
            // A constructor cannot await, so each save is waited on synchronously. The seed gives
            // amounts 10 to 40, due dates on the tenth of January to April, and notes only on Beta
            // and the quoted name.
            foreach (var (name, category, amount, month, note) in new[] { ("Alpha", "a", 10, 1, null), ("Beta", "b", 20, 2, "x"), (Quoted, "a", 30, 3, "y"), ("Gamma", "c", 40, 4, null) })
                repository.SaveAsync(request, new ItemEntity { name = name, category = category, amount = amount, duedate = new DateTime(2024, month, 10), note = note, statusid = 1 }).GetAwaiter().GetResult();
        }

        public static SelectRequest Read() => SelectRequest.NewRequest(new AppIdentity("tester", 1) { TenantId = 90007 });
    }

    public class RepositoryTests : IClassFixture<DataFixture>
    {
        private readonly Repository _repository = new Repository();

        private async Task<string[]> NamesAsync(Exp filter)
        {
            var items = await _repository.GetListAsync<ItemEntity>(DataFixture.Read().Filter(filter));
            // Sorting the names keeps each check independent of the order in which the database
            // returns rows.
            return items.Select(i => i.name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public async Task SavedEntityGetsItsIdIsUpdatedReadByIdAndDeleted()
        {
            var request = ActionRequest.NewRequest(new AppIdentity("tester", 1) { TenantId = 90007 });
            var entity = new ItemEntity { name = "Delta", category = "d", amount = 5, duedate = new DateTime(2024, 5, 1), statusid = 1, __IsNewEntity = true };

            await _repository.SaveAsync(request, entity);
            Assert.True(entity.__Id > 0);

            // Cleared so the second SaveAsync changes the row just inserted, which the read by the
            // same id then shows.
            entity.__IsNewEntity = false;
            entity.amount = 6;
            entity.note = "changed";
            await _repository.SaveAsync(request, entity);
            var read = await _repository.GetAsync<ItemEntity>(DataFixture.Read(), entity.__Id);
            // The tenantid read back shows the save stamped the row with the identity's tenant.
            Assert.Equal(("Delta", 6, "changed", 90007L), (read.name, read.amount, read.note, read.tenantid));

            // Deleting keeps the table at the four seeded rows that the filter cases count.
            await _repository.DeleteAsync<ItemEntity>(request, entity.__Id);
            Assert.Null(await _repository.GetAsync<ItemEntity>(DataFixture.Read(), entity.__Id));
        }

        [Fact]
        public async Task FiltersSelectTheMatchingRows()
        {
            Assert.Equal(new[] { "Alpha", DataFixture.Quoted }, await NamesAsync(Exp.Eq("category", "a")));
            Assert.Equal(new[] { "Beta", "Gamma" }, await NamesAsync(Exp.In("category", new List<string> { "b", "c" })));
            // Matches only Gamma, so Like finds the text anywhere in the value and ignores case;
            // the next line shows StartsWith ignoring case too.
            Assert.Equal(new[] { "Gamma" }, await NamesAsync(Exp.Like("name", "AMM")));
            Assert.Equal(new[] { "Alpha" }, await NamesAsync(Exp.Like("name", "al", SqlLikes.StartsWith)));
            // From the first date up to, not including, the second.
            Assert.Equal(new[] { "Beta" }, await NamesAsync(Exp.Between("duedate", new DateTime(2024, 2, 1), new DateTime(2024, 3, 10))));
            Assert.Equal(new[] { "Alpha", "Gamma" }, await NamesAsync(Exp.Null("note")));
            Assert.Equal(new[] { "Beta", DataFixture.Quoted }, await NamesAsync(!Exp.Null("note")));
            // Category a gives Alpha (10) and the quoted name (30), and a null note gives Alpha
            // and Gamma (40); amount above 15 then drops Alpha.
            Assert.Equal(new[] { "Gamma", DataFixture.Quoted }, await NamesAsync((Exp.Eq("category", "a") | Exp.Null("note")) & Exp.Gt("amount", 15)));
            // Joining two empty conditions adds no condition, so every row comes back.
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma", DataFixture.Quoted }, await NamesAsync(Exp.Empty & Exp.Empty));
        }

        [Fact]
        public async Task ValueWithQuotesIsStoredAndFoundUnchanged()
        {
            var found = await _repository.GetListAsync<ItemEntity>(DataFixture.Read().Filter(Exp.Eq("name", DataFixture.Quoted)));
            Assert.Equal(DataFixture.Quoted, Assert.Single(found).name);
            Assert.Single(await NamesAsync(Exp.Like("name", "'Brien \"q")));
        }

        [Fact]
        public async Task SelectWithJoinGroupSortAndPagingReturnsTheExpectedRows()
        {
            // Every amount is at least 10, and the label Third removes Gamma. That leaves First
            // (Alpha 10 and the quoted name 30: two rows, 40) and Second (Beta 20). Sorted
            // descending that is Second, First, and skipping one with a page of one leaves First.
            var select = new Select("test_items i").Columns("c.label", "count(*) as n", "sum(i.amount) as total")
                .InnerJoin("test_categories c", Exp.EqColumns("i.category", "c.code"))
                .Where(Exp.Ge("i.amount", 10, "minamount")).Where(!Exp.Eq("c.label", "Third", "skiplabel"))
                .GroupBy("c.label").OrderBy(new SortList { { "c.label", SortOrder.Descending } })
                .SetFirstResult(1).SetMaxResults(1);
            var dbContext = DependencyConfig.Resolve<IDbContext>();

            var table = await dbContext.GetTableAsync(new ConnectionInfo { DatabaseId = "90007" }, select.ToString(dbContext.Dialect), InstructionType.Text, select.GetParameters(dbContext.Dialect));

            var row = Assert.Single(table.Rows.Cast<DataRow>());
            // PostgreSQL returns count and a sum over int as bigint, hence the long values.
            Assert.Equal(("First", 2L, 40L), ((string)row["label"], (long)row["n"], (long)row["total"]));
        }

        [Fact]
        public async Task AnOffsetWithoutAPageSizeSkipsOnlyTheFirstRows()
        {
            // With amounts 10, 20, 30 and 40 in ascending order, skipping two leaves the quoted
            // name and Gamma, all the remaining rows.
            var select = new Select("test_items").Columns("name").Where(Exp.Ge("amount", 10))
                .OrderBy(new SortList { { "amount", SortOrder.Ascending } }).SetFirstResult(2);
            var dbContext = DependencyConfig.Resolve<IDbContext>();

            var table = await dbContext.GetTableAsync(new ConnectionInfo { DatabaseId = "90007" }, select.ToString(dbContext.Dialect), InstructionType.Text, select.GetParameters(dbContext.Dialect));

            Assert.Equal(new[] { DataFixture.Quoted, "Gamma" }, table.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
        }

        [Fact]
        public async Task TransactionOfATenantWithNoDocumentDatabaseIsLoggedWithoutError()
        {
            // Tenant 90007 has no document database registered, so neither the start nor the end is stored.
            var id = Guid.NewGuid().ToString();
            // The test passes when neither call throws.
            await UniLogger.TransactionLogger.LogAsync(id, UniLogger.TransType.Initiated, new System.Diagnostics.StackTrace(), 90007);
            await UniLogger.TransactionLogger.LogAsync(id, UniLogger.TransType.Committed, new System.Diagnostics.StackTrace(), 90007);
        }
    }
}
