/*
 * Numbers five roles from 1 to 5; no member is 0, so default(Role) has no name.
 */
namespace Ellano.Platform.Membership.Enums
{
    public enum Role
    {
        CEO=1,
        Admin=2,
        Administrators=3,
        AdminManager=4,
        SalePerson=5
    }


}
