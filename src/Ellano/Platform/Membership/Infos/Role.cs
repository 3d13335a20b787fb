/*
 * Describes the read model for a role, joining the role row to its internal role and to the theme,
 * display mode, layout, details view and background image data. GetQuery builds the select with
 * left outer joins, so every role row is returned even when the related data is missing. Missing
 * text fields come back as empty strings and missing numbers as 0. GetDefaultSort orders the
 * results by role name.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Entities;
using static Ellano.Platform.Membership.Infos.Role;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using static Ellano.Platform.Membership.Entities.RoleEntity;

namespace Ellano.Platform.Membership.Infos
{
    /// <summary>
    /// This class is marked Serializable like InternalRoleEntity, so its properties must stay
    /// serializable.
    /// </summary>
    [Serializable()]
    public class Role : BaseInfo, IInfo
    {
        public long RoleId { get; set; }
        public string RoleName { get; set; }
        public string Description { get; set; }
        public bool IsPublic { get; set; }
        public bool AutoAssignment { get; set; }
        public int SecurityMode { get; set; }
        public long InternalRoleId { get; set; }
        public string InternalRoleName { get; set; }
        public long ThemeId { get; set; }
        public long DisplayModeId { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string HighlightColor { get; set; }
        public string PrimaryTextColor { get; set; }
        public string SecondaryTextColor { get; set; }
        public string TransparentPrimaryColor { get; set; }
        public string LayoutName { get; set; }
        public int LayoutIndex { get; set; }
        public int DetailsViewIndex { get; set; }
        public string Thumbnail { get; set; }
        public long LayoutId { get; set; }
        public long DetailsViewId { get; set; }
        public long BackgroundImageId { get; set; }
        public string HighlightTextColor { get; set; }
        /// <summary>
        /// Some Property members, such as TenantId, IsAdminRole and StatusId, are selected by
        /// GetQuery but have no property here.
        /// </summary>
        public enum Property { RoleId, RoleName, Description, TenantId, IsAdminRole, InternalRoleId, InternalRoleName, StatusId }
        /// <summary>
        /// This names a view, while GetQuery builds its select from the base tables and joins.
        /// </summary>
        public string __TableName => "vw_ellanopermissions_roles";

        /// <summary>
        /// The column list and the joins together decide which Role properties can be filled from
        /// each row.
        /// </summary>
        public override Select GetQuery()
        {
            // Each COALESCE swaps a null from a join that found nothing for '' or 0, cast with
            // PostgreSQL :: syntax to the column's type. For a role with no display mode,
            // primarycolor is therefore '' rather than null. The key is also selected again under
            // the alias pk_id.
            string[] cols = {
                "ellanopermissions_roles.roleid",
                "ellanopermissions_roles.rolename",
                "ellanopermissions_roles.ispublic",
                "ellanopermissions_roles.autoassignment",
                "ellanopermissions_roles.tenantid",
                "ellanopermissions_roles.securitymode",
                "ellanopermissions_roles.isadminrole",
                "ellanopermissions_roles.versionguid",
                "ellanopermissions_roles.description",
                "ellanopermissions_roles.statusid",
                "ellanopermissions_roles.createddate",
                "ellanopermissions_roles.internalroleid"
                , "ellanopermissions_roles.photourl"
                , "ellanopermissions_roles.ipaddress"
                , "ellanopermissions_roles.roleid AS pk_id",
                "ellanopermissions_internalroles.internalrolename",
                "ellanopermissions_roles.createdby",
                "ellanopermissions_roles.themeid",
                "ellanopermissions_roles.displaymodeid",
                "COALESCE(ellanothemes_displaymodes.primarycolor, ''::character varying) AS primarycolor"
                , "COALESCE(ellanothemes_displaymodes.secondarycolor, ''::character varying) AS secondarycolor"
                , "COALESCE(ellanothemes_displaymodes.highlightcolor, ''::character varying) AS highlightcolor"
                , "COALESCE(ellanothemes_displaymodes.primarytextcolor, ''::character varying) AS primarytextcolor"
                , "COALESCE(ellanothemes_displaymodes.secondarytextcolor, ''::character varying) AS secondarytextcolor"
                , "COALESCE(ellanothemes_displaymodes.transparentprimarycolor, ''::character varying) AS transparentprimarycolor"
                //Layout
                , "COALESCE(ellanothemes_layouts.layoutname, ''::character varying) AS layoutname"
                , "COALESCE(ellanothemes_layouts.layoutindex, 0::numeric) AS layoutindex"
                , "COALESCE(ellanothemes_detailsviews.detailsviewindex, 0::numeric) AS detailsviewindex"
                , "COALESCE(ellanothemes_backgroundimages.thumbnail, ''::character varying) AS thumbnail"
                , "COALESCE(ellanothemes_themes.layoutid, 0::numeric) AS layoutid"
                , "COALESCE(ellanothemes_themes.detailsviewid, 0::numeric) AS detailsviewid"
                , "COALESCE(ellanothemes_themes.backgroundimageid, 0::numeric) AS backgroundimageid"
                , "COALESCE(ellanothemes_displaymodes.highlighttextcolor, ''::character varying) AS highlighttextcolor"
            };
            // The display mode joins straight from the role's displaymodeid. The layout, details
            // view and background image join only through ellanothemes_themes. For example, a role
            // whose themeid matches a theme with layoutid 2 gets layoutname from layout 2. A role
            // whose themeid matches no theme gets layoutname '' and layoutid 0, even if it has a
            // display mode. Changing any of these to an inner join would drop such roles.
            return new Select("ellanopermissions_roles")
                .Columns(cols)
                .LeftOuterJoin("ellanopermissions_internalroles", Exp.EqColumns("ellanopermissions_internalroles.internalroleid", "ellanopermissions_roles.internalroleid"))
                .LeftOuterJoin("ellanothemes_themes", Exp.EqColumns("ellanopermissions_roles.themeid", "ellanothemes_themes.themeid"))
                .LeftOuterJoin("ellanothemes_displaymodes", Exp.EqColumns("ellanopermissions_roles.displaymodeid", "ellanothemes_displaymodes.displaymodeid"))
                .LeftOuterJoin("ellanothemes_layouts", Exp.EqColumns("ellanothemes_themes.layoutid", "ellanothemes_layouts.layoutid"))
                .LeftOuterJoin("ellanothemes_detailsviews", Exp.EqColumns("ellanothemes_themes.detailsviewid", "ellanothemes_detailsviews.detailsviewid"))
                .LeftOuterJoin("ellanothemes_backgroundimages", Exp.EqColumns("ellanothemes_themes.backgroundimageid", "ellanothemes_backgroundimages.backgroundimageid"));
        }


        /// <summary>
        /// The list is rebuilt on each call and holds a single ascending sort on rolename.
        /// </summary>
        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("rolename", SortOrder.Ascending));
            return list;
        }
    }
}
