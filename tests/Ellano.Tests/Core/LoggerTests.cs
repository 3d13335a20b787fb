using Ellano.Core.Loggers;
using Ellano.Core.Loggers.Enums;
using Ellano.Data;
using Ellano.Dependency;
using MongoDB.Bson;
using MongoDB.Driver;
using Xunit;

namespace Ellano.Tests.Core
{
    /// <summary>
    /// Logs go to the MongoDB stand-in: the common database ("nsdb_0") and tenant 90008's, under names of
    /// these tests' own.
    /// </summary>
    public class LoggerTests
    {
        private const string Mongo = "mongodb://127.0.0.1:27017/";
        private readonly MongoClient _client = new MongoClient(Mongo);

        public LoggerTests()
        {
            DbRegistry.RegisterDatabase("nsdb_0", Mongo + "ellano_test_logs_common", "ellano_test_logs_common");
            DbRegistry.RegisterDatabase("nsdb_90008", Mongo + "ellano_test_logs_90008", "ellano_test_logs_90008");
            DependencyConfig.GetContainer().RegisterType<ILogWriter, CommonMongoDbLogWriter>("common");
        }

        private BsonDocument Read(string database, string collection, string field, string value) =>
            _client.GetDatabase(database).GetCollection<BsonDocument>(collection).Find(Builders<BsonDocument>.Filter.Eq(field, value)).SingleOrDefault();

        [Fact]
        public void ClientLogIsStoredThroughTheCommonWriter()
        {
            LogManager.Instance.Initialize(new LogFormatter(), new List<ILogWriter> { DependencyConfig.Resolve<ILogWriter>("common") }, new List<ILogFilter>());
            var message = "form failed to load " + Guid.NewGuid();

            LogManager.Instance.Log(5, LogSeverity.Error, message, "form-12", LogSource.UI);

            var stored = Read("ellano_test_logs_common", "ellanologs_apps", "message", "form-12: " + message);
            Assert.NotNull(stored);
            Assert.Equal((5L, "Error", "UI"), (stored["tenantid"].AsInt64, stored["LogSeverity"].AsString, stored["LogSource"].AsString));
        }

        [Fact]
        public async Task ApiErrorIsStoredForTheTenantAndCopiedToCommon()
        {
            var apiName = "orders " + Guid.NewGuid();

            var id = await new ApiLogger().LogErrorAsync(new ApiLog { ApiName = apiName, tenantid = 90008, ApiTypeId = ApiType.Integration }, 90008);

            var stored = Read("ellano_test_logs_90008", "ellanologs_apis", "ApiName", apiName);
            var copy = Read("ellano_test_logs_common", "ellanologs_errorapis", "ApiName", apiName);
            Assert.Equal((id, "Error", "Integration"), (stored["ApiLogId"].AsString, stored["LogSeverity"].AsString, stored["ApiType"].AsString));
            Assert.Equal(id, copy["ApiLogId"].AsString);
        }
    }
}
