/*
 * Manager contract with one operation: it turns a SelectRequest into a SelectResponse wrapping a
 * list of Infos.Color.
 */
using Ellano.Platform.Navigation.Data;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Records;

namespace Ellano.Platform.Navigation.Managers
{
    public interface IColorManager : IManager
    {
        SelectResponse<List<Infos.Color>> GetColors(SelectRequest request);
    }
}
