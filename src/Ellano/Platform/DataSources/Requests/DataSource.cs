/*
 * A request that describes a data source by id, name, unique id and provider, together with user
 * id, password and device id. Validate returns null.
 */
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataSource : BaseRequest
    {
        public long DataSourceId { get; set; }
        public string DataSourceName { get; set; }
        public string UniqueId { get; set; }
        public long DataSourceProviderId { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// The credentials are held as plain string properties on the request.
        /// </summary>
        public string Password { get; set; }
        public string UserDeviceId { get; set; }


        #region Validate
        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ActionResponse Validate(ActionRequest request) { return null; }
        #endregion
    }
}
