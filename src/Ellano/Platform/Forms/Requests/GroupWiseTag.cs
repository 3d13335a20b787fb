/*
 * Groups tags under one tag group for a referenced record. The tag names are carried as one
 * string, and the full tag items as a list.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    [Serializable]
    public class GroupWiseTag : BaseRequest, IRequest
    {

        public long GroupWiseTagId { get; set; }
        public long RefId { get; set; }
        public long TagGroupId { get; set; }
        public bool IsPortabilityProvider { get; set; }
        public string TagGroupName { get; set; }
        public string TagNames { get; set; }

        public List<TagItem> TagItems { get; set; }
    }
}
