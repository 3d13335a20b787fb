/*
 * Declares an empty class with only a parameterless constructor; it holds no data and no query.
 */
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Platform.Themes.Enums;

namespace Ellano.Platform.Themes.Infos
{
    public class FavoriteGroupInfo 
    {
        public FavoriteGroupInfo()
        {
        }
    }
}
