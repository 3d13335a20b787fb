/*
 * A serializable request whose only member of its own is MasterId; everything else comes from
 * BaseRequest.
 */
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Providers;
using System;

namespace Ellano.Platform.Forms.Requests
{
    [Serializable]
    public class EditTag : BaseRequest
    {
        public long MasterId { get; set; }
    }
}
