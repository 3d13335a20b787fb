/*
 * Turns one service call into a RestSharp request and runs it. ExecuteAsync fills placeholders in
 * the address, the service headers, the query values and the body in two passes. TokenReplace
 * fills them from the earlier results first, then ReplaceSettings fills them from the service
 * settings, so a result value wins over a setting with the same name. Provider headers get only
 * the settings pass. The filled address is stored on the ExecuteService before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Integrations.Requests;
using RestSharp;

namespace Ellano.Platform.Integrations.Managers
{
    /// <summary>
    /// Sends one service's HTTP request through RestSharp, built from the service and provider
    /// settings (setting type ids as in Integrations.Enums.SettingType): the address (URL, a
    /// relative one joined to the provider's URL), the method (the service's MethodTypeId, a
    /// RestSharp Method), headers, query parameters, the body (PostData) and the time-out.
    /// {{name}} placeholders are filled from the earlier results and the settings.
    /// </summary>
    internal class WebIntegrator
    {
        public async Task<RestResponse> ExecuteAsync(ActionRequest request, ExecuteService obj)
        {
            // Falls back from the call's settings to the service definition's, then to an empty
            // list, so the lookups below never see null.
            var settings = obj.ServiceSettings ?? obj.ServiceInfo.ServiceSettings ?? new List<Infos.ServiceSetting>();
            var providerSettings = obj.ProviderSettings ?? new List<Infos.ProviderSetting>();

            string url = settings.Where(s => s.SettingTypeId == 1).Select(s => s.SettingValue).FirstOrDefault();
            if (string.IsNullOrEmpty(url)) url = obj.ServiceInfo.Url;
            string baseUrl = providerSettings.Where(s => s.SettingTypeId == 1).Select(s => s.SettingValue).FirstOrDefault();
            // A relative address is joined to the provider's with exactly one slash. For example,
            // a provider address ending in "v1/" and "/orders" give "v1/orders". An absolute
            // address ignores the provider's, and a missing one takes it.
            if (!string.IsNullOrEmpty(baseUrl) && !string.IsNullOrEmpty(url) && !Uri.IsWellFormedUriString(url, UriKind.Absolute))
                url = baseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
            else if (string.IsNullOrEmpty(url))
                url = baseUrl;
            url = ReplaceSettings(TokenReplace(obj.ParentResult, url), settings);
            obj.RequestUrl = url;

            var options = new RestClientOptions(url);
            // Convert.ToInt32 turns a missing value into 0, which keeps RestSharp's default
            // time-out. Text that is not a whole number throws.
            int timeOut = Convert.ToInt32(settings.Where(s => s.SettingTypeId == 34).Select(s => s.SettingValue).FirstOrDefault());
            if (timeOut > 0) options.Timeout = TimeSpan.FromSeconds(timeOut);
            using var client = new RestClient(options);

            // The empty resource sends the request to the client's address itself. MethodTypeId is
            // cast straight to Method, so stored ids must follow that enum's numbering.
            var restRequest = new RestRequest("", (Method)obj.ServiceInfo.MethodTypeId);
            foreach (var header in providerSettings.Where(s => s.SettingTypeId == 3 || s.SettingTypeId == 4 || s.SettingTypeId == 39))
                if (!string.IsNullOrEmpty(header.SettingName)) restRequest.AddHeader(header.SettingName, ReplaceSettings(header.SettingValue ?? "", settings));
            // Service headers come second through AddOrUpdateHeader, so one named like a provider
            // header replaces it.
            foreach (var header in settings.Where(s => s.SettingTypeId == 3 || s.SettingTypeId == 4 || s.SettingTypeId == 39))
                if (!string.IsNullOrEmpty(header.SettingName)) restRequest.AddOrUpdateHeader(header.SettingName, ReplaceSettings(TokenReplace(obj.ParentResult, header.SettingValue ?? ""), settings));
            foreach (var param in settings.Where(s => s.SettingTypeId == 36))
                restRequest.AddQueryParameter(param.SettingName, ReplaceSettings(TokenReplace(obj.ParentResult, param.SettingValue ?? ""), settings));

            string body = obj.PostData?.ToString();
            if (!string.IsNullOrEmpty(body) && restRequest.Method != Method.Get)
            {
                body = ReplaceSettings(TokenReplace(obj.ParentResult, body), settings);
                // The form flag counts as set when any such setting holds "1" or "true" in any
                // letter case.
                bool urlEncoded = settings.Any(s => s.SettingTypeId == 33 && (s.SettingValue == "1" || string.Equals(s.SettingValue, "true", StringComparison.OrdinalIgnoreCase)));
                // With the flag, a JSON object body becomes one parameter per top-level field,
                // which RestSharp sends as form fields. Any other body, even with the flag, goes
                // as a JSON string body.
                if (urlEncoded && body.TrimStart().StartsWith("{"))
                {
                    var fields = JsonHelper.DeserializeJson<Dictionary<string, object>>(body);
                    foreach (var field in fields) restRequest.AddParameter(field.Key, field.Value?.ToString());
                }
                else
                    restRequest.AddStringBody(body, DataFormat.Json);
            }
            return await client.ExecuteAsync(restRequest);
        }

        /// <summary>
        /// Fills {{name}} placeholders in text from the earlier results, each a JSON object (as
        /// text or object) whose top-level values are used; the last result holding a name wins.
        /// Placeholders no result holds are left as they are.
        /// </summary>
        public string TokenReplace(List<object> parentResult, string text)
        {
            if (string.IsNullOrEmpty(text) || parentResult == null || text.IndexOf("{{", StringComparison.Ordinal) < 0)
                return text;
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in parentResult)
            {
                if (item == null) continue;
                // Text items are parsed as they are, and other objects are first serialized with
                // System.Text.Json.
                string json = item as string ?? System.Text.Json.JsonSerializer.Serialize(item);
                json = json.Trim();
                // A single-object array is unwrapped, so "[{"id":5}]" becomes "{"id":5}". The
                // empty array "[]" becomes empty text and is skipped.
                if (json.StartsWith("[")) json = json.EndsWith("]") && json.Length > 2 ? json.Substring(1, json.Length - 2).Trim() : "";
                if (!json.StartsWith("{")) continue;
                // Text that fails to parse adds no values and does not stop the remaining results.
                try
                {
                    var dict = JsonHelper.DeserializeJson<Dictionary<string, object>>(json);
                    foreach (var pair in dict) values[pair.Key] = pair.Value?.ToString();
                }
                catch (Exception) { }
            }
            // Spaces around a name are trimmed, so "{{ id }}" looks up "id". A missing or null
            // value leaves the placeholder for ReplaceSettings.
            return Regex.Replace(text, "{{([^{}]+)}}", m => values.TryGetValue(m.Groups[1].Value.Trim(), out var v) && v != null ? v : m.Value);
        }

        private static string ReplaceSettings(string text, List<Infos.ServiceSetting> settings)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf("{{", StringComparison.Ordinal) < 0) return text;
            // Matching is plain and case-sensitive, so only "{{Name}}" written exactly, with no
            // spaces, is replaced. A null setting value removes the placeholder.
            foreach (var setting in settings.Where(s => !string.IsNullOrEmpty(s.SettingName)))
                text = text.Replace("{{" + setting.SettingName + "}}", setting.SettingValue);
            return text;
        }
    }
}
