// Stand-in for a MongoDB server: none can be had on these machines. This file holds the commands the
// project's calls send: the handshake (isMaster/hello, ping, endSessions), find/getMore/killCursors,
// insert, update, delete, findAndModify, aggregate (as countDocuments sends it), dropDatabase and
// listCollections, run on documents kept in memory per database and collection. No authentication,
// no compression.
using MongoDB.Bson;

namespace MongoStandIn
{
    public class Server
    {
        class Collection
        {
            public readonly List<BsonDocument> Docs = new List<BsonDocument>();
            public readonly HashSet<BsonValue> Ids = new HashSet<BsonValue>();
        }

        class Cursor
        {
            public string Ns;
            public List<BsonDocument> Rest;
        }

        readonly object _lock = new object();
        readonly SortedDictionary<string, SortedDictionary<string, Collection>> _databases = new SortedDictionary<string, SortedDictionary<string, Collection>>(StringComparer.Ordinal);
        readonly Dictionary<long, Cursor> _cursors = new Dictionary<long, Cursor>();
        long _lastCursorId;
        int _lastConnectionId;

        public int NewConnectionId() => Interlocked.Increment(ref _lastConnectionId);

        public BsonDocument Run(string db, BsonDocument cmd, int connectionId)
        {
            string name = cmd.GetElement(0).Name;
            lock (_lock)
            {
                try
                {
                    switch (name.ToLowerInvariant())
                    {
                        case "ismaster":
                        case "hello": return Hello(connectionId);
                        case "ping":
                        case "endsessions": return Ok(new BsonDocument());
                        case "find": return Find(db, cmd);
                        case "getmore": return GetMore(cmd);
                        case "killcursors": return KillCursors(cmd);
                        case "insert": return Insert(db, cmd);
                        case "update": return Update(db, cmd);
                        case "delete": return Delete(db, cmd);
                        case "findandmodify": return FindAndModify(db, cmd);
                        case "aggregate": return Aggregate(db, cmd);
                        case "dropdatabase": _databases.Remove(db); return Ok(new BsonDocument("dropped", db));
                        case "listcollections": return ListCollections(db, cmd);
                        default: return Error(59, "CommandNotFound", $"no such command: '{name}'");
                    }
                }
                catch (Exception ex)
                {
                    return Error(2, "BadValue", ex.Message);
                }
            }
        }

        // No topologyVersion (so the driver polls instead of streaming), no compression, no
        // setName (a standalone server: no retryable writes or transactions).
        BsonDocument Hello(int connectionId) => Ok(new BsonDocument
        {
            { "helloOk", true },
            { "ismaster", true },
            { "isWritablePrimary", true },
            { "maxBsonObjectSize", 16 * 1024 * 1024 },
            { "maxMessageSizeBytes", 48000000 },
            { "maxWriteBatchSize", 100000 },
            { "localTime", new BsonDateTime(DateTime.UtcNow) },
            { "logicalSessionTimeoutMinutes", 30 },
            { "connectionId", connectionId },
            { "minWireVersion", 0 },
            { "maxWireVersion", 21 },
            { "readOnly", false }
        });

        BsonDocument Find(string db, BsonDocument cmd)
        {
            string coll = cmd[0].AsString;
            var docs = Select(db, coll, Filter(cmd, "filter"), Filter(cmd, "sort"), Int(cmd, "skip"), Math.Abs(Int(cmd, "limit")));
            var projection = Filter(cmd, "projection");
            var result = docs.Select(d => (projection == null ? d : Documents.Project(d, projection)).DeepClone().AsBsonDocument).ToList();
            bool single = cmd.GetValue("singleBatch", false).ToBoolean() || Int(cmd, "limit") < 0;
            return CursorReply(db + "." + coll, result, Int(cmd, "batchSize"), single);
        }

        BsonDocument GetMore(BsonDocument cmd)
        {
            long id = cmd[0].ToInt64();
            if (!_cursors.TryGetValue(id, out var cursor)) return Error(43, "CursorNotFound", $"cursor id {id} not found");
            var batch = TakeBatch(cursor.Rest, Int(cmd, "batchSize"), int.MaxValue);
            if (cursor.Rest.Count == 0) { _cursors.Remove(id); id = 0; }
            return Ok(new BsonDocument("cursor", new BsonDocument { { "nextBatch", batch }, { "id", id }, { "ns", cursor.Ns } }));
        }

        BsonDocument KillCursors(BsonDocument cmd)
        {
            var killed = new BsonArray();
            var notFound = new BsonArray();
            foreach (var id in cmd["cursors"].AsBsonArray)
            {
                if (_cursors.Remove(id.ToInt64())) killed.Add(id); else notFound.Add(id);
            }
            return Ok(new BsonDocument { { "cursorsKilled", killed }, { "cursorsNotFound", notFound }, { "cursorsAlive", new BsonArray() }, { "cursorsUnknown", new BsonArray() } });
        }

        BsonDocument Insert(string db, BsonDocument cmd)
        {
            var c = Get(db, cmd[0].AsString, true);
            bool ordered = cmd.GetValue("ordered", true).ToBoolean();
            var errors = new BsonArray();
            int n = 0, i = 0;
            foreach (BsonDocument doc in cmd["documents"].AsBsonArray)
            {
                string failure = Add(c, doc);
                if (failure == null) n++;
                else
                {
                    errors.Add(new BsonDocument { { "index", i }, { "code", 11000 }, { "errmsg", failure } });
                    if (ordered) break;
                }
                i++;
            }
            var reply = new BsonDocument("n", n);
            if (errors.Count > 0) reply["writeErrors"] = errors;
            return Ok(reply);
        }

        BsonDocument Update(string db, BsonDocument cmd)
        {
            var c = Get(db, cmd[0].AsString, true);
            int n = 0, modified = 0;
            foreach (BsonDocument spec in cmd["updates"].AsBsonArray)
            {
                var query = spec.GetValue("q", new BsonDocument()).AsBsonDocument;
                var update = spec["u"].AsBsonDocument;
                var matched = c.Docs.Where(d => Documents.Matches(d, query));
                if (!spec.GetValue("multi", false).ToBoolean()) matched = matched.Take(1);
                var found = matched.ToList();
                foreach (var doc in found)
                {
                    var before = doc.DeepClone();
                    Documents.Apply(doc, update);
                    n++;
                    if (!doc.Equals(before)) modified++;
                }
            }
            return Ok(new BsonDocument { { "n", n }, { "nModified", modified } });
        }

        BsonDocument Delete(string db, BsonDocument cmd)
        {
            var c = Get(db, cmd[0].AsString, false);
            int n = 0;
            foreach (BsonDocument spec in cmd["deletes"].AsBsonArray)
            {
                if (c == null) break;
                var matched = c.Docs.Where(d => Documents.Matches(d, spec["q"].AsBsonDocument));
                if (spec.GetValue("limit", 0).ToInt32() == 1) matched = matched.Take(1);
                n += Remove(c, matched.ToList());
            }
            return Ok(new BsonDocument("n", n));
        }

        BsonDocument FindAndModify(string db, BsonDocument cmd)
        {
            var c = Get(db, cmd[0].AsString, true);
            var query = Filter(cmd, "query") ?? new BsonDocument();
            var target = Select(c, query, Filter(cmd, "sort"), 0, 1).FirstOrDefault();
            var update = Filter(cmd, "update");
            bool returnNew = cmd.GetValue("new", false).ToBoolean();
            var lastError = new BsonDocument("n", 0);
            BsonDocument value = null;
            if (cmd.GetValue("remove", false).ToBoolean())
            {
                if (target != null) { Remove(c, new List<BsonDocument> { target }); value = target; lastError["n"] = 1; }
            }
            else if (target != null)
            {
                var before = target.DeepClone().AsBsonDocument;
                Documents.Apply(target, update);
                value = returnNew ? target.DeepClone().AsBsonDocument : before;
                lastError = new BsonDocument { { "n", 1 }, { "updatedExisting", true } };
            }
            var fields = Filter(cmd, "fields");
            if (value != null && fields != null) value = Documents.Project(value, fields);
            return Ok(new BsonDocument { { "lastErrorObject", lastError }, { "value", (BsonValue)value ?? BsonNull.Value } });
        }

        // The stages countDocuments sends: $match, then $group with a $sum.
        BsonDocument Aggregate(string db, BsonDocument cmd)
        {
            if (!cmd[0].IsString) throw new NotSupportedException("database-level aggregate is not supported");
            string coll = cmd[0].AsString;
            var docs = Select(db, coll, null, null, 0, 0).Select(d => d.DeepClone().AsBsonDocument).ToList();
            foreach (BsonDocument stage in cmd["pipeline"].AsBsonArray)
            {
                var op = stage.GetElement(0);
                docs = op.Name switch
                {
                    "$match" => docs.Where(d => Documents.Matches(d, op.Value.AsBsonDocument)).ToList(),
                    "$group" => Documents.Group(docs, op.Value.AsBsonDocument),
                    _ => throw new NotSupportedException("unsupported pipeline stage " + op.Name)
                };
            }
            var cursor = cmd.GetValue("cursor", new BsonDocument()).AsBsonDocument;
            return CursorReply(db + "." + coll, docs, Int(cursor, "batchSize"), false);
        }

        BsonDocument ListCollections(string db, BsonDocument cmd)
        {
            var filter = Filter(cmd, "filter");
            bool nameOnly = cmd.GetValue("nameOnly", false).ToBoolean();
            var infos = new List<BsonDocument>();
            if (_databases.TryGetValue(db, out var collections))
                foreach (var name in collections.Keys)
                {
                    var info = new BsonDocument { { "name", name }, { "type", "collection" } };
                    if (!nameOnly) info.AddRange(new BsonDocument { { "options", new BsonDocument() }, { "info", new BsonDocument("readOnly", false) } });
                    if (Documents.Matches(info, filter)) infos.Add(info);
                }
            return CursorReply(db + ".$cmd.listCollections", infos, 0, false);
        }

        // The stored documents themselves (not copies) that match, sorted, skipped and limited.
        List<BsonDocument> Select(string db, string coll, BsonDocument filter, BsonDocument sort, int skip, int limit) =>
            Select(Get(db, coll, false), filter, sort, skip, limit);

        static List<BsonDocument> Select(Collection c, BsonDocument filter, BsonDocument sort, int skip, int limit)
        {
            if (c == null) return new List<BsonDocument>();
            IEnumerable<BsonDocument> docs = Documents.Sort(c.Docs.Where(d => Documents.Matches(d, filter)), sort).Skip(skip);
            if (limit > 0) docs = docs.Take(limit);
            return docs.ToList();
        }

        Collection Get(string db, string coll, bool create)
        {
            if (!_databases.TryGetValue(db, out var collections))
            {
                if (!create) return null;
                _databases[db] = collections = new SortedDictionary<string, Collection>(StringComparer.Ordinal);
            }
            if (!collections.TryGetValue(coll, out var c) && create) collections[coll] = c = new Collection();
            return c;
        }

        static string Add(Collection c, BsonDocument doc)
        {
            if (!doc.Contains("_id")) doc.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
            if (!c.Ids.Add(doc["_id"])) return $"E11000 duplicate key error dup key: {{ _id: {doc["_id"]} }}";
            c.Docs.Add(doc);
            return null;
        }

        static int Remove(Collection c, List<BsonDocument> docs)
        {
            var set = new HashSet<BsonDocument>(docs, ReferenceEqualityComparer.Instance);
            foreach (var doc in docs) c.Ids.Remove(doc["_id"]);
            return c.Docs.RemoveAll(set.Contains);
        }

        BsonDocument CursorReply(string ns, List<BsonDocument> docs, int batchSize, bool single)
        {
            var first = TakeBatch(docs, batchSize, 101);
            long id = 0;
            if (docs.Count > 0 && !single)
            {
                id = ++_lastCursorId;
                _cursors[id] = new Cursor { Ns = ns, Rest = docs };
            }
            return Ok(new BsonDocument("cursor", new BsonDocument { { "firstBatch", first }, { "id", id }, { "ns", ns } }));
        }

        // Takes the batch off the front of the list, kept well under the 48 MB message size.
        static BsonArray TakeBatch(List<BsonDocument> docs, int batchSize, int defaultSize)
        {
            int max = batchSize > 0 ? batchSize : defaultSize, count = 0;
            long bytes = 0;
            while (count < docs.Count && count < max && (count == 0 || bytes < 16 * 1024 * 1024)) bytes += docs[count++].ToBson().Length;
            var batch = new BsonArray(docs.Take(count));
            docs.RemoveRange(0, count);
            return batch;
        }

        static BsonDocument Filter(BsonDocument cmd, string name) => cmd.GetValue(name, BsonNull.Value) as BsonDocument;

        static int Int(BsonDocument cmd, string name) => cmd.GetValue(name, 0).ToInt32();

        static BsonDocument Ok(BsonDocument reply) => reply.Add("ok", 1.0);

        static BsonDocument Error(int code, string codeName, string message) =>
            new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };
    }
}
