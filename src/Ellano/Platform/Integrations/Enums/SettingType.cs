/*
 * Integration setting kinds, numbered 1 through 40 without gaps; the default 0 matches no member.
 * Several names are close to one another, such as Header and Headers, or RefColumn and RefColumn1
 * to RefColumn4, yet each has its own value.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum SettingType
    {
        URL = 1,
        MethodType = 2,
        Authorization = 3,
        Headers = 4,
        Certificates = 5,
        PostData = 6,
        ResponseType = 7,
        RequestType = 8,
        Parameters = 9,
        Filters = 10,
        FTP = 11,
        RemotePath = 12,
        LocalPath = 13,
        FileType = 14,
        FileName = 15,
        Delimiter = 16,
        FileMode = 17,
        ResponseNodes = 18,
        ErrorNodes = 19,
        ResponseUrl = 20,
        RequestCode = 21,
        OfflineSettings = 22,
        RequestXml = 23,
        FinalResponseNode = 24,
        ParentSetting = 25,
        RemotePkColumn = 26,
        RefColumn1 = 27,
        RefColumn2 = 28,
        RefColumn3 = 29,
        RefColumn4 = 30,
        DateFormat = 31,
        OfflinePort = 32,
        UrlEncoded = 33,
        TimeOut = 34,
        HMAC = 35,
        QueryParams = 36,
        ReturnResponse =37,
        EnableQL = 38,
        /// <summary>
        /// Header (39) is a separate value from Headers (4), so a check against one does not catch
        /// the other.
        /// </summary>
        Header = 39,
        RefColumn = 40
    }
}
