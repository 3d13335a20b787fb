/*
 * Settings for a select: raw query or table name, default sort, parameters, primary key column, a
 * where flag and a role-setting expression.
 */
using Ellano.Data;
using Ellano.Data.Expressions;
using System.Collections.Generic;

namespace Ellano.Platform.Managers
{
    public class SelectOptions
    {
        public string Query { get; set; }
        public string __TableName { get; set; }
        public string DefaultSort { get; set; }
        public List<Ellano.Data.Parameter> Parameters { get; set; }
        public string PrimaryKeyColumn { get; set; }
        public bool IsWhere { get; set; }
        public Exp RoleSettingExp { get; set; }
    }
}
