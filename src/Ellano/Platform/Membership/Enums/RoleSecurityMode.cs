namespace Ellano.Platform.Membership.Enums
{
    /// <summary>
    /// Role security modes held in a role's SecurityMode; Normal is the column's default (0).
    /// </summary>
    public enum RoleSecurityMode
    {
        Normal = 0
    }
}
