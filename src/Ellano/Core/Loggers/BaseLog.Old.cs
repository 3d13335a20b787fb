/*
 * Common fields of every MongoDB log document; the BsonId attribute maps _id to the document key,
 * and DbHelper stamps createddate on save.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace Ellano.Core.Loggers
{
	public abstract class BaseLog
	{
		public DateTime createddate { get; set; }

		[BsonId()]
		public MongoDB.Bson.ObjectId _id { get; set; }


		public long tenantid { get; set; }

		public Guid ellanoid { get; set; }

		public string message { get; set; }

		public LogStatus statusid { get; set; }

		public string status { get; set; }
	}
}
