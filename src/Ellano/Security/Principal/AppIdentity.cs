/*
 * Represents a user identity: user, tenant, locale, partition and date-range details, plus a list
 * of named settings matched without regard to case. ToString and Encrypt produce JSON of the
 * public properties. FromString reads a colon-separated text instead, and Decrypt passes a token
 * through a resolved ITokenHelper into FromString. ToDictionary turns the JSON form into a flat
 * dictionary, with each setting lifted to a top-level key. ConfigureSettings raises a static event
 * that every handler sees for any identity it is called on.
 */
using System.Collections.Generic;
using System.Security.Principal;
using System.Text.Json;
using System.Linq;
using System;
using Ellano.Dependency;
using Ellano.Security;
using static Ellano.Security.Principal.AppIdentity;

namespace Ellano.Security.Principal
{
    public class AppIdentity : IAppIdentity
    {
        /// <summary>
        /// Because this property is private, JSON serialization leaves it out, and it is reached
        /// only through SetWorkFlow and GetWorkFlow.
        /// </summary>
        private long WfId { get; set; }
        #region Core Properties

        public string Name { get; set; }
        public long UserId { get; set; }
        public long TenantId { get; set; }
        public long ParentUserId { get; set; }
        public int LanguageId { get; set; }
        public string DateFormat { get; set; }
        public int TimeZone { get; set; }

        public long SourceId { get; set; }
        public string EllanoId { get; set; }
        public string SessionId { get; set; }
        public bool IsAdmin { get; set; }
        public string Latd { get; set; }
        public string LgId { get; set; }
        public bool SecDataEnabled { get; set; }
        public string IpAddress { get; set; }
        public long DeviceId { get; set; }
        public bool IsRestrictedUser { get; set; }
        public string PhotoUrl { get; set; }
        public bool IsRedirectToChat { get; set; }

        public string AppUrl { get;  set; }

        public long PartitionId { get; set; }
        public DateTime PartitionFromDate { get; set; }
        public DateTime PartitionToDate { get; set; }
        public string PartitionName { get; set; }

        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int GlobalDateRangeTypeId { get; set; }

        public Tenant Tenant
        {
            get; set;
        }

        /// <summary>
        /// Wraps the public _settings field. System.Text.Json ignores fields by default, so
        /// settings reach the JSON only through this property.
        /// </summary>
        public List<IdentitySetting> Settings { 
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }

        /// <summary>
        /// GetSetting lowercases the requested name and IdentitySetting stores names lowercased, so
        /// "Theme" and "theme" find the same entry. An existing entry gets its value replaced, so
        /// AddSetting never adds a second entry for one name.
        /// </summary>
        public void AddSetting(string settingName, object settingValue)
        {
            if (_settings == null)
                _settings = new List<IdentitySetting>();

            IdentitySetting setting = GetSetting(settingName);
            if (setting == null)
                _settings.Add(new IdentitySetting(settingName, settingValue));
            else
                setting.SettingValue = settingValue;
        }

        /// <summary>
        /// Returns null when the list has not been created yet or when no name matches.
        /// </summary>
        public IdentitySetting GetSetting(string settingName)
        {
            if (_settings == null)
                return null;

            return _settings.Find(s => s.SettingName == settingName.ToLower());
        }

        public T GetSetting<T>(string settingName)
        {
            if (_settings == null)
                return default(T);

            IdentitySetting s = _settings.Find(s => s.SettingName == settingName.ToLower());
            if (s != null)
            {
                // The value is converted through its string form: a stored int 5 read as long
                // becomes "5" and then 5L. A string that does not parse to T makes
                // Convert.ChangeType throw.
                object t = Convert.ChangeType(s.SettingValue.ToString(), typeof(T));
                return (T)t;
            }

            // A missing list or setting gives default(T), such as 0 for int or null for string.
            return default(T);
        }

        /// <summary>
        /// Stays null until the first AddSetting call or a Settings assignment.
        /// </summary>
        public List<IdentitySetting> _settings=null;

        /// <summary>
        /// Passes this identity to every handler attached to the static OnIdentityCreated event,
        /// and does nothing when none is attached.
        /// </summary>
        public void ConfigureSettings()
        {
            if (OnIdentityCreated != null)
            {
                OnIdentityCreated(this);
            }
        }

        #endregion

        #region Constructors

        public AppIdentity()
        {

        }

        public AppIdentity(string name, long userId)
        {
            UserId = userId;
            EllanoId = name;
        }


        #endregion

        public override string ToString()
        {
            // The JSON output is not the colon-separated text that FromString parses.
            return JsonSerializer.Serialize(this);
        }


        /// <summary>
        /// Field order is EllanoId, UserId, TenantId, DateFormat, TimeZone, LanguageId, SessionId,
        /// IsAdmin, Name. For example, "u1:42:7:dd/MM/yyyy:60:1:s9:true:User" sets UserId 42,
        /// TenantId 7, TimeZone 60 and IsAdmin true. A non-numeric or non-boolean field makes Parse
        /// throw.
        /// </summary>
        public static IAppIdentity FromString(string data)
        {
            string[] retVal = data.Split(':');
            AppIdentity identity = null;

            if (retVal.Count()>0)
            {
                identity = new AppIdentity(retVal[0], Int64.Parse(retVal[1]));
                identity.TenantId = Int64.Parse(retVal[2]);
                identity.DateFormat = retVal[3];
                identity.TimeZone = Int32.Parse(retVal[4]);
                identity.LanguageId = Int32.Parse(retVal[5]);
                identity.SessionId = retVal[6];
                identity.IsAdmin = Boolean.Parse(retVal[7]);
                identity.Name = retVal[8];

                // Any failure while SecDataEnabled is read is swallowed, so the property keeps its
                // default of false.
                try
                {
                    if (retVal.Length>9)
                        identity.SecDataEnabled = Boolean.Parse(retVal[10]);
                }
                catch { }
            
            }


          
            return identity;
        }



        public  bool IsInRole(string role)
        {
            return false;
        }


        #region Security

        /// <summary>
        /// Serializes the identity to JSON.
        /// </summary>
        /// <returns>The identity as JSON</returns>
        public string Encrypt()
        {
            return JsonSerializer.Serialize(this);
        }

        /// <summary>
        /// Decrypts the token back to AppIdentity form.
        /// </summary>
        /// <param name="token">token</param>
        /// <returns>app Identity</returns>
        public static IAppIdentity Decrypt(string token)
        {
            // The token helper comes from the dependency container, and its decrypted text must
            // use the colon format that FromString reads.
            ITokenHelper helper = Dependency.DependencyConfig.Resolve<ITokenHelper>();
            string data = helper.Decrypt(token);
            return AppIdentity.FromString(data);
        }


        #endregion

        /// <summary>
        /// This event is static, so one handler list is shared by every AppIdentity instance.
        /// </summary>
        public static event OnIdentityCreatedHandler OnIdentityCreated;
        public event OnIdentityChangedHandler OnIdentityChanged;

        #region Models

        public delegate void OnIdentityChangedHandler(AppIdentity identity);
        public delegate void OnIdentityCreatedHandler(AppIdentity identity);

        public void SetWorkFlow(long wfid)
        {
            WfId = wfid;
        }
        public long GetWorkFlow()
        {
            return WfId;
        }
        #endregion


        #region To_Dic
        public Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Round-tripping through JSON means that the dictionary values are JsonElement
            // objects, not the original property types.
            var result = this.ToString();
            data = JsonSerializer.Deserialize(result, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
            List<Dictionary<string, object>> setting;
            // The Settings key is always present in the JSON. A null list serializes as a JSON
            // null, and this check skips it.
            if (data["Settings"] is JsonElement settings && settings.ValueKind != JsonValueKind.Null)
            {
                setting = JsonSerializer.Deserialize(data.ToList().FindAll(r => r.Key == "Settings")[0].Value.ToString(), typeof(List<Dictionary<string, object>>)) as List<Dictionary<string, object>>;
                foreach (Dictionary<string, object> key in setting)
                {
                    // Each setting's lowercased name becomes a top-level key beside the
                    // properties, so a setting "theme" adds data["theme"].
                    data.Add(key["SettingName"].ToString(), key["SettingValue"]);
                }
            }
            return data;
        }
        #endregion
    }

    /// <summary>
    /// Tenant-level details attached to an identity and serialized along with it.
    /// </summary>
    public class Tenant
    {
        public bool IsLoggedIn { get; set; }
        public string AppUrl { get; set; }
        public string AssetUrl { get; set; }
        public string ClusterCode { get; set; }        
        public bool IsChatAppEnabled { get; set; }
        public int MaxSessionsPerUser { get; set; }
    }
}
