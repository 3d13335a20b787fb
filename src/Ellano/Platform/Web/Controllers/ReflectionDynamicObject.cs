/*
 * Declares an internal class whose only content is one settable JSON element property.
 */
using System.Text.Json;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using MongoDB.Bson;
using System.Reflection.Metadata;
using System.IO.Compression;
using Microsoft.AspNetCore.StaticFiles;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.SignalR;
using Ellano.Platform.Objects;
using Ellano.Platform.Communications;

namespace Ellano.Platform.Web.Controllers
{
    class ReflectionDynamicObject
    {
        /// <summary>
        /// JsonElement is a struct, so until it is set this holds the default element, whose
        /// ValueKind is Undefined.
        /// </summary>
        public JsonElement RealObject { get; set; }
    }
}
