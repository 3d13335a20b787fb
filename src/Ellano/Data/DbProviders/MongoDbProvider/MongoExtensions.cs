/*
 * Renders driver filter, update, sort and command definitions into BSON so they can be passed on
 * as documents or text. Each overload uses the global serializer registry, so whatever
 * Serializer.Register has added there, such as Decimal128 decimals, shapes the output. Filters and
 * commands come back as a BsonDocument, while updates and sorts come back as its string form.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace Ellano.Data.DbProviders.MongoDbProvider
{
    public static class MongoExtensions
    {       
        public static BsonDocument RenderToBsonDocument<T>(this FilterDefinition<T> filter)
        {
            var serializerRegistry = BsonSerializer.SerializerRegistry;
            // The serializer for T tells the render how field names and values are written; for
            // BsonDocument it is the plain document serializer.
            var documentSerializer = serializerRegistry.GetSerializer<T>();
            return filter.Render(documentSerializer, serializerRegistry);
        }

        public static string RenderToBsonDocument<T>(this UpdateDefinition<T> filter)
        {
            var serializerRegistry = BsonSerializer.SerializerRegistry;
            var documentSerializer = serializerRegistry.GetSerializer<T>();
            return filter.Render(documentSerializer, serializerRegistry).ToString();            
        }

        public static string RenderToBsonDocument<T>(this SortDefinition<T> sort)
        {
            var serializerRegistry = BsonSerializer.SerializerRegistry;
            var documentSerializer = serializerRegistry.GetSerializer<T>();
            return sort.Render(documentSerializer, serializerRegistry).ToString();
        }

        public static BsonDocument RenderToBsonDocument<T>(this Command<T> filter)
        {
            var serializerRegistry = BsonSerializer.SerializerRegistry;            
            // Commands render from the registry alone, and only the Document part of the result is
            // returned.
            return filter.Render(serializerRegistry).Document;
        }        
    }
}
