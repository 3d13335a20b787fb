// Stand-in for a MongoDB server: none can be had on these machines. This file is its network side:
// it listens on 127.0.0.1 (port 27017 unless --port says otherwise) and speaks the MongoDB wire
// protocol as MongoDB.Driver 2.x uses it: OP_QUERY for the first isMaster/hello of a connection
// (answered with OP_REPLY) and OP_MSG for every command after it. It advertises no compressors, so
// the driver sends no OP_COMPRESSED.
using System.Net;
using System.Net.Sockets;
using System.Text;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoStandIn
{
    public static class Program
    {
        const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        static int _requestId;

        public static async Task Main(string[] args)
        {
            int port = 27017;
            string host = "127.0.0.1";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--bind_ip") host = args[i + 1];
            }
            var listener = new TcpListener(IPAddress.Parse(host), port);
            listener.Start();
            Console.WriteLine($"MongoDB stand-in listening on {host}:{port}");
            var server = new Server();
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(server, client));
            }
        }

        static async Task Serve(Server server, TcpClient client)
        {
            int connectionId = server.NewConnectionId();
            using (client)
            using (var stream = client.GetStream())
            {
                client.NoDelay = true;
                var header = new byte[16];
                try
                {
                    while (true)
                    {
                        await stream.ReadExactlyAsync(header);
                        int length = BitConverter.ToInt32(header, 0);
                        int requestId = BitConverter.ToInt32(header, 4);
                        int opCode = BitConverter.ToInt32(header, 12);
                        var body = new byte[length - 16];
                        await stream.ReadExactlyAsync(body);
                        byte[] reply = opCode switch
                        {
                            OpQuery => Query(server, body, requestId, connectionId),
                            OpMsg => Message(server, body, requestId, connectionId),
                            _ => throw new NotSupportedException("opcode " + opCode)
                        };
                        if (reply != null) await stream.WriteAsync(reply);
                    }
                }
                catch (EndOfStreamException) { }
                catch (IOException) { }
                catch (Exception ex) { Console.Error.WriteLine(ex); }
            }
        }

        // OP_QUERY: flags, full collection name, skip, return count, query document. The driver
        // only sends commands this way ("db.$cmd"), the query sometimes wrapped in $query.
        static byte[] Query(Server server, byte[] body, int requestId, int connectionId)
        {
            int pos = 4;
            string fullName = ReadCString(body, ref pos);
            pos += 8;
            var query = ReadDocument(body, ref pos);
            if (query.Contains("$query")) query = query["$query"].AsBsonDocument;
            var result = server.Run(fullName.Substring(0, fullName.IndexOf('.')), query, connectionId);

            var doc = result.ToBson();
            using var ms = new MemoryStream();
            using var w = new BinaryWriter(ms);
            w.Write(16 + 20 + doc.Length); w.Write(Interlocked.Increment(ref _requestId)); w.Write(requestId); w.Write(OpReply);
            w.Write(0); w.Write(0L); w.Write(0); w.Write(1); w.Write(doc);
            return ms.ToArray();
        }

        // OP_MSG: flag bits, then sections: kind 0 is the command document, kind 1 a named
        // sequence of documents (insert's "documents", update's "updates", delete's "deletes").
        static byte[] Message(Server server, byte[] body, int requestId, int connectionId)
        {
            uint flags = BitConverter.ToUInt32(body, 0);
            int end = body.Length - ((flags & 1) != 0 ? 4 : 0);
            int pos = 4;
            BsonDocument command = null;
            var sequences = new List<BsonElement>();
            while (pos < end)
            {
                byte kind = body[pos++];
                if (kind == 0) { command = ReadDocument(body, ref pos); continue; }
                int sectionEnd = pos + BitConverter.ToInt32(body, pos);
                pos += 4;
                string name = ReadCString(body, ref pos);
                var documents = new BsonArray();
                while (pos < sectionEnd) documents.Add(ReadDocument(body, ref pos));
                sequences.Add(new BsonElement(name, documents));
            }
            foreach (var sequence in sequences) command[sequence.Name] = sequence.Value;
            var result = server.Run(command.GetValue("$db", "admin").AsString, command, connectionId);
            if ((flags & 2) != 0) return null; // moreToCome: the client awaits no reply

            var doc = result.ToBson();
            using var ms = new MemoryStream();
            using var w = new BinaryWriter(ms);
            w.Write(16 + 5 + doc.Length); w.Write(Interlocked.Increment(ref _requestId)); w.Write(requestId); w.Write(OpMsg);
            w.Write(0u); w.Write((byte)0); w.Write(doc);
            return ms.ToArray();
        }

        static string ReadCString(byte[] body, ref int pos)
        {
            int zero = Array.IndexOf(body, (byte)0, pos);
            string s = Encoding.UTF8.GetString(body, pos, zero - pos);
            pos = zero + 1;
            return s;
        }

        static BsonDocument ReadDocument(byte[] body, ref int pos)
        {
            int length = BitConverter.ToInt32(body, pos);
            var doc = BsonSerializer.Deserialize<BsonDocument>(new MemoryStream(body, pos, length));
            pos += length;
            return doc;
        }
    }
}
