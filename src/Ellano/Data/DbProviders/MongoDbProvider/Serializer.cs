/*
 * Configures how the MongoDB driver writes decimals, dates and DBNull values. MongoSerializer
 * hands out shared serializers that store decimal and decimal? as Decimal128, DateTime as BSON
 * DateTime and DBNull as null. CustomUserMapper converts loose values to a BsonValue when the
 * driver maps objects through BsonTypeMapper. Serializer.Register installs both globally and has
 * to run before documents or filters are serialized for these rules to apply.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace Ellano.Data.DbProviders.MongoDbProvider
{
    internal class MongoSerializer : IBsonSerializationProvider
    {
        private static readonly DecimalSerializer DecimalSerializer = new DecimalSerializer(BsonType.Decimal128);
        /// <summary>
        /// Wraps a Decimal128 decimal serializer so that decimal? keeps the same storage and writes
        /// null when there is no value.
        /// </summary>
        private static readonly NullableSerializer <Decimal> NullableSerializer = new NullableSerializer<Decimal>(new DecimalSerializer(BsonType.Decimal128));
        private static readonly DateTimeSerializer DateTimeSerializer = new DateTimeSerializer(BsonType.DateTime);        
        private static readonly BsonNullSerializer nullSerializer = new BsonNullSerializer();
        private static readonly DBNullSerializer dbNullSerializer = new DBNullSerializer();

        /// <summary>
        /// Writes DBNull as BSON null and reads BSON null back as DBNull.
        /// </summary>
        private sealed class DBNullSerializer : SerializerBase<DBNull>
        {
            public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, DBNull value)
            {
                context.Writer.WriteNull();
            }

            public override DBNull Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
            {
                // The null marker has to be consumed from the reader so the next field starts at
                // the right position.
                context.Reader.ReadNull();
                return DBNull.Value;
            }
        }

        public IBsonSerializer GetSerializer(Type type)
        { 
            if (type == typeof(Decimal))
                return DecimalSerializer;

            if (type == typeof(Nullable<decimal>))
                return NullableSerializer;

            if (type == typeof(DateTime))
                return DateTimeSerializer;

            if (type == typeof(DBNull))
                return dbNullSerializer;            

            // will look for another provider
            return null;
        }
    }

    public class CustomUserMapper : ICustomBsonTypeMapper
    {
        /// <summary>
        /// Every call reports success. A value that is not a decimal or DateTime becomes BSON null,
        /// which is how a registered DBNull ends up as null.
        /// </summary>
        public bool TryMapToBsonValue(object value, out BsonValue bsonValue)
        {   
            if (value.GetType() == typeof(decimal))
            {
                bsonValue = BsonDecimal128.Create(value);
                return true;
            }                      
            else if (value.GetType() == typeof(Nullable<decimal>))
            {
                bsonValue = BsonDecimal128.Create(value);
                return true;
            }
            else if (value.GetType() == typeof(DateTime))
            {
                bsonValue = BsonDateTime.Create(value);
                return true;
            }
            else if (value.GetType() == typeof(Nullable<DateTime>))
            {
                bsonValue = BsonDateTime.Create(value);
                return true;
            }
            else
            {
                bsonValue = BsonValue.Create(BsonNull.Value);
                return true;
            }
        }
    }

    public class Serializer
    {
        public static void Register()
        {
            // The DBNull registration depends on the mapper's fallback branch, since DBNull
            // matches none of its typed checks.
            BsonTypeMapper.RegisterCustomTypeMapper(typeof(System.DBNull), new CustomUserMapper());
            BsonTypeMapper.RegisterCustomTypeMapper(typeof(decimal), new CustomUserMapper());
            BsonTypeMapper.RegisterCustomTypeMapper(typeof(decimal?), new CustomUserMapper());
                                                                                
            // The provider joins the global registry that MongoExtensions renders through, so
            // filter and sort rendering use the same decimal and date storage as documents.
            BsonSerializer.RegisterSerializationProvider(new MongoSerializer());
        }        
    }
}
