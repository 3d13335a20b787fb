/*
 * Maps a URL option row of ellanodatasources_urloptions, keyed by UrlOptionId, to an app, package,
 * module and method name, a data API id, a request type id and a flag for an id value. It is the
 * only entity here whose key __Id is a string, as IEntity<string> requires.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class UrlOptionsEntity : BaseEntity, IEntity<string>
    {
        #region Entity Properties

        public string __Id { get; set; }
        public string AppName { get; set; }
        public long DataApiId { get; set; }
        public bool HasIdValue { get; set; }
        public string MethodName { get; set; }
        public string ModuleName { get; set; }
        public string PackageName { get; set; }
        /// <summary>
        /// Parameter names fill the fixed slots ParamName1 to ParamName8, so at most eight are held
        /// per row.
        /// </summary>
        public string ParamName1 { get; set; }
        public string ParamName2 { get; set; }
        public string ParamName3 { get; set; }
        public string ParamName4 { get; set; }
        public string ParamName5 { get; set; }
        public string ParamName6 { get; set; }
        public string ParamName7 { get; set; }
        public string ParamName8 { get; set; }
        public int RequestTypeId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_urloptions"; }
        }

        public string __PkColumn
        {
            get { return "UrlOptionId"; }
        }

        #endregion
    }
}
