/*
 * Serializable pair of an operating system's numeric id and its name.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Requests
{
    [Serializable]
    public class OS : BaseRequest
    {
        public long OsId { get; set; }
        public string OsName { get; set; }
    }
}
