/*
 * Shape a tag category source provides: name, unique key, group switch and assigned table name.
 */
namespace Galmelio.Platform.Forms.Providers
{
    using Galmelio.Platform.AppKeys;

    public interface ITagCategoryProvider
    {
        string TagCategoryName
        { get; }

        UniqueKey UniqueId
        { get; }

        bool DisableGroups
        { get; }

        string AssignedTable
        { get; }
    }
}
