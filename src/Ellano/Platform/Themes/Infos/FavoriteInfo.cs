/*
 * Declares FavoriteInfo, a class with no members, state or behavior.
 */
using System.Linq.Expressions;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    public class FavoriteInfo
    {
        #region Constructors

        #endregion
    }
}
