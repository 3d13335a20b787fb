/*
 * Join kinds numbered 1 to 6, followed by OneToMany as 7; the value 0 names no member.
 */
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Data.Sql;

namespace Ellano.Platform.Data.Enums
{
    public enum RelationType
    {
        Inner = 1,

        Outer = 2,

        Left = 3,

        Full = 4,

        Right = 5,

        Cross = 6,

        OneToMany = 7
    
    }
}
