/*
 * Defines the fields every stored log record shares, and the contract that names the MongoDB
 * collection a record is written to.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace UniLogger
{
    public abstract class BaseLog
    {
        
        protected BaseLog()
        {
           
        }
        public DateTime createddate { get; set; }
        [BsonId]
        public ObjectId _id { get; set; }
        public long tenantid { get; set; }
    }
    public interface ILogObject
    {
        public string tablename { get; }
    }
}
