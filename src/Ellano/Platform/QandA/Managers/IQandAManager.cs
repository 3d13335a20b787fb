/*
 * Declares the manager contract for question-and-answer definitions. Lookups return one
 * Infos.QandA in a SelectResponse, and saving takes a Requests.QandA and returns an Infos.QandA in
 * an ActionResponse.
 */
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.QandA.Infos;
using Ellano.Platform.QandA.Requests;

namespace Ellano.Platform.QandA.Managers;

public interface IQandAManager : IManager
{
    Task<SelectResponse<Infos.QandA>> GetQAndAAsync(SelectRequest request, long DefinitionId);

    Task<SelectResponse<Infos.QandA>> GetQAndAByNameAsync(SelectRequest request, string QuestionName);

    Task<SelectResponse> ExportQAndAAsync(SelectRequest request, long DefinitionId);

    Task<ActionResponse> ImportQandAAsync(ActionRequest request, File FilePath);

    Task<ActionResponse<Infos.QandA>> SaveQAndADataAsync(ActionRequest request, Requests.QandA QandA);
}
