/*
 * Contract for entities that record a stage id, the stage's update time and a reason id.
 */
using Ellano.Data;
using System;

namespace Ellano.Platform.Data
{
    public interface IStageEntity
    {
        long StageId { get; set; }
        DateTime StageUpdatedDate { get; set; }
        long ReasonId { get; set; }
    }
}
