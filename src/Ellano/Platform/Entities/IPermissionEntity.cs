/*
 * Exposes a read-only list of contact column names for an entity.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Entities
{
    public interface IPermissionEntity
    {
        List<string> ContactColumns { get; }
    }
}
