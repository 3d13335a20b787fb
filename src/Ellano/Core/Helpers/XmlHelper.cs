/*
 * Static helpers that turn strings into UTF-8 streams, send HTTP requests carrying a Basic
 * Authorization header and return the response body as text, convert objects to and from XML with
 * XmlSerializer, remove a node from an XmlDocument and save it, and load an XML file into a
 * DataTable. The methods share no state, and each HTTP call builds its own request. Each async
 * method follows the same steps as its sync counterpart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Ellano.Core.Helpers
{
    public static class XmlHelper
    {
        /// <summary>
        /// Returns a stream holding the string as UTF-8 without a byte-order mark; the caller owns
        /// the stream and must dispose it.
        /// </summary>
        public static Stream ToStream(this string @this)
        {
            var stream = new MemoryStream();
            // The writer is opened with leaveOpen set to true, so disposing it when the using
            // block ends leaves the returned stream readable.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                writer.Write(@this);
                writer.Flush();
                // Without rewinding, a reader would start at the end of the written data and read
                // nothing.
                stream.Position = 0;
                return stream;
            }
        }

        /// <summary>
        /// AuthToken is placed after "Basic " as given, so it must already be the encoded
        /// credentials; a non-null postdata is sent as ASCII bytes in the request body before the
        /// response is read.
        /// </summary>
        public static string GetXmlData(string postdata, string serviceUrl,string AuthToken)
        {
            HttpWebRequest xmlrequest = (HttpWebRequest)WebRequest.Create(serviceUrl);
            byte[] data = new byte[0];
            if (postdata != null)
                data = Encoding.ASCII.GetBytes(postdata);
            xmlrequest.Method = "GET";
            xmlrequest.Headers.Add("Authorization", "Basic " + AuthToken);


            if (postdata != null)
            {
                using (Stream stream = xmlrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // The whole response body is read as text; an error status raises a WebException here.
            HttpWebResponse responses = (HttpWebResponse)xmlrequest.GetResponse();
            return new StreamReader(responses.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// The parameter order differs from GetXmlData, with AuthToken first. A null postdata sends
        /// ContentLength 0 and no body, while a body such as {"a":1} sends its 7 ASCII bytes.
        /// </summary>
        public static string PostXmlData(string AuthToken, string postdata, string serviceUrl)
        {

            HttpWebRequest xmlrequest = (HttpWebRequest)WebRequest.Create(serviceUrl);
            byte[] data = new byte[0];
            if (postdata != null)
                data = Encoding.ASCII.GetBytes(postdata);
            xmlrequest.Method = "POST";
            // ContentLength and the headers are set before GetRequestStream is called, because the
            // request headers are fixed once the stream is opened.
            xmlrequest.ContentLength = data.Length;
            xmlrequest.ContentType = "application/json";
            xmlrequest.Headers.Add("Authorization", "Basic " + AuthToken);


            if (postdata != null)
            {
                using (Stream stream = xmlrequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            HttpWebResponse responses = (HttpWebResponse)xmlrequest.GetResponse();
            return new StreamReader(responses.GetResponseStream()).ReadToEnd();
        }

        /// <summary>
        /// The writer produces UTF-16, and the bytes are decoded with the same Encoding.Unicode, so
        /// the text round-trips unchanged.
        /// </summary>
        public static string Serialize<T>(T item) where T : class
        {
            var stringStream = new MemoryStream();
            using (XmlTextWriter tw = new XmlTextWriter(stringStream, Encoding.Unicode))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(tw, item);
                stringStream = tw.BaseStream as MemoryStream;
            }

            // MemoryStream.ToArray still works after the writer has closed the stream, which is
            // why the bytes can be read outside the using block.
            return stringStream != null ? Encoding.Unicode.GetString(stringStream.ToArray()) : null;
        }
        /// <summary>
        /// The serializer is built for List&lt;T&gt;, so the root element is the ArrayOf form of
        /// the element type name rather than T's own element.
        /// </summary>
        public static string Serialize<T>(List<T> items) where T : class
        {
            var stringStream = new MemoryStream();
            using (XmlTextWriter tw = new XmlTextWriter(stringStream, Encoding.Unicode))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
                serializer.Serialize(tw, items);
                stringStream = tw.BaseStream as MemoryStream;
            }

            return stringStream != null ? Encoding.Unicode.GetString(stringStream.ToArray()) : null;
        }
        /// <summary>
        /// A null, empty or whitespace string gives null, and XML whose root does not match T makes
        /// XmlSerializer throw InvalidOperationException.
        /// </summary>
        public static T Deserialize<T>(string xml) where T : class
        {
            T item = null;
            if (string.IsNullOrWhiteSpace(xml)) return item;
            // The XML is read from the string itself, so its encoding declaration is ignored;
            // Trim drops leading whitespace that would otherwise come before the XML
            // declaration.
            var reader = XmlReader.Create(new StringReader(xml.Trim()), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Document });
            item = new XmlSerializer(typeof(T)).Deserialize(reader) as T;

            return item;
        }

        /// <summary>
        /// Works like Deserialize but reads from the trimmed text encoded as UTF-8 bytes, and it
        /// disposes both the stream and the reader before returning.
        /// </summary>
        public static T ParseXML<T>(string xml) where T : class
        {
            if (string.IsNullOrWhiteSpace(xml)) return default(T);
            using (var memStm = new MemoryStream(Encoding.UTF8.GetBytes(xml.Trim())))
            {
                var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Document };

                using (var reader = XmlReader.Create(memStm, settings))
                {
                    return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
                }
            }
        }

        /// <summary>
        /// NodeName is an XPath evaluated from the root element, and only the first match is taken.
        /// The match must be a direct child of the root, or RemoveChild throws. The file is saved
        /// only when a node was removed, and any exception is rethrown unchanged.
        /// </summary>
        public static void RemoveSingleNode(string fileName, XmlDocument xmlDoc, string NodeName)
        {

            try
            {
                XmlElement root = xmlDoc.DocumentElement;
                XmlNode node = root.SelectSingleNode(NodeName);
                if (node != null)
                {
                    root.RemoveChild(node);
                    xmlDoc.Save(fileName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The DataSet infers tables from the element structure of the file, and only the first
        /// inferred table is returned. If no table is inferred, Tables[0] throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static System.Data.DataTable XmlToDataTable(string path)
        {
            DataSet dt = new DataSet();
            using (XmlReader xmlReader = System.Xml.XmlReader.Create(path, new XmlReaderSettings()))
            {
                dt.ReadXml(xmlReader);
            }
            DataTable dtResult = new DataTable();
            dtResult = dt.Tables[0];
            return dtResult;
        }
        
         /// <summary>
         /// Same as ToStream except that the write is awaited, while the flush runs synchronously.
         /// </summary>
         public static async Task<Stream> ToStreamAsync(this string @this)
        {
            var stream = new MemoryStream();
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                await writer.WriteAsync(@this);
                writer.Flush();
                stream.Position = 0;
                return stream;
            }
        }

        /// <summary>
        /// Same steps as GetXmlData. Only the body write and the response read are awaited, while
        /// GetRequestStream and GetResponse run synchronously.
        /// </summary>
        public static async Task<string> GetXmlDataAsync(string postdata, string serviceUrl,string AuthToken)
        {
            HttpWebRequest xmlrequest = (HttpWebRequest)WebRequest.Create(serviceUrl);
            byte[] data = new byte[0];
            if (postdata != null)
                data = Encoding.ASCII.GetBytes(postdata);
            xmlrequest.Method = "GET";
            xmlrequest.Headers.Add("Authorization", "Basic " + AuthToken);


            if (postdata != null)
            {
                using (Stream stream = xmlrequest.GetRequestStream())
                {
                    await stream.WriteAsync(data, 0, data.Length);
                }
            }
            HttpWebResponse responses = (HttpWebResponse)xmlrequest.GetResponse();
            return await new StreamReader(responses.GetResponseStream()).ReadToEndAsync();
        }
        /// <summary>
        /// Same steps and header order as PostXmlData, with the same awaited and synchronous calls
        /// as GetXmlDataAsync.
        /// </summary>
        public static async Task<string> PostXmlDataAsync(string AuthToken, string postdata, string serviceUrl)
        {

            HttpWebRequest xmlrequest = (HttpWebRequest)WebRequest.Create(serviceUrl);
            byte[] data = new byte[0];
            if (postdata != null)
                data = Encoding.ASCII.GetBytes(postdata);
            xmlrequest.Method = "POST";
            xmlrequest.ContentLength = data.Length;
            xmlrequest.ContentType = "application/json";
            xmlrequest.Headers.Add("Authorization", "Basic " + AuthToken);


            if (postdata != null)
            {
                using (Stream stream = xmlrequest.GetRequestStream())
                {
                    await stream.WriteAsync(data, 0, data.Length);
                }
            }
            HttpWebResponse responses = (HttpWebResponse)xmlrequest.GetResponse();
            return await  new StreamReader(responses.GetResponseStream()).ReadToEndAsync();
        }


    }
}
