/*
 * Declares the partition operations. Partitions can be read by id, by date or as a full list,
 * offered as autocomplete options, saved, and have their tables created or refreshed. PartitionLog
 * records can be read by id or by document type and partition, and saved.
 */
using System;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers.AutoComplete;
using System.Collections.Generic;
using Ellano.Platform.Apps.Infos;

namespace Ellano.Platform.Apps.Managers
{

	public partial interface IPartitionManager : IManager
	{

		Task<SelectResponse<Partition>> GetPartitionAsync(SelectRequest srequest,long PartitionId);
		Task<SelectResponse<List<Partition>>> GetPartitionsAsync(SelectRequest srequest);
		Task<SelectResponse<Partition>> GetPartitionByPartitionDateAsync(SelectRequest srequest, DateTime PartitionDate);

		/// <summary>
		/// Takes an auth token string along with the request and returns Option values rather than
		/// Partition entities.
		/// </summary>
		Task<SelectResponse<List<Option>>> GetPartitionsAutoCompleteAsync(SelectRequest request, string term, string authtoken);
		Task<ActionResponse<Partition>> SavePartitionAsync(ActionRequest arequest,Requests.Partition obj);
		Task<ActionResponse<Partition>> CreatePartitionTablesAsync(ActionRequest arequest,long PartitionId);
		Task<ActionResponse<Partition>> RefreshAllPartitionsAsync(ActionRequest arequest);
		Task<SelectResponse<Infos.PartitionLog>> GetPartitionLogAsync(SelectRequest srequest,long PartitionLogId);
		/// <summary>
		/// Both ids are long, so calls with DocTypeId and PartitionId swapped still compile.
		/// </summary>
		Task<SelectResponse<Infos.PartitionLog>> GetPartitionLogByDocTypeAndPartitionAsync(SelectRequest srequest,long DocTypeId, long PartitionId);
		Task<ActionResponse<Infos.PartitionLog>> SavePartitionLogAsync(ActionRequest arequest,Requests.PartitionLog obj);
		

	}
}
