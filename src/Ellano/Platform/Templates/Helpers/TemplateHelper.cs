/*
 * Fills {{name}} placeholders in template text from default tokens and from the columns of one
 * DataRow. The Get*Replacements methods build the lookup table, with defaults winning over
 * same-named columns. The GetTemplatedText methods then apply that table by successive string
 * replacement. Only the async path first resolves {{tenant-asseturl}}, from the request's tenant
 * or else from the "currenturl" configuration entry.
 */
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Threading.Tasks;

namespace Ellano.Platform.Templates.Helpers
{
    public class TemplateHelper : BaseManager
    {
        public async Task<string> GetTemplatedTextAsync(SelectRequest request, string TemplateText, Dictionary<string,string> DefaultTokens, DataRow tokens)
        {
            await Task.Delay(0);
            Dictionary<string, string> replacements = await GetReplacementsAsync(tokens, DefaultTokens);
            // TemplateText must not be null here, since Contains runs before the empty check
            // below. Resolving the asset URL first means a token keyed {{tenant-asseturl}} finds
            // nothing left to replace when the template held that placeholder.
            if (TemplateText.Contains("{{tenant-asseturl}}"))
            {
                if (!string.IsNullOrEmpty(request.Identity.Tenant.AssetUrl))
                {
                    TemplateText = TemplateText.Replace("{{tenant-asseturl}}", request.Identity.Tenant.AssetUrl);
                }
                else
                {
                    var currenturl = Configurations.ConfigurationRegistry.Configuration["currenturl"];
                    TemplateText = TemplateText.Replace("{{tenant-asseturl}}", currenturl);
                }
            }
            var message = TemplateText;
            if (!string.IsNullOrEmpty(message))
            {
                // Each Replace runs on the previous result, so a substituted value that itself
                // contains another {{...}} key may be expanded by a later entry.
                foreach (var replacement in replacements)
                {
                    message = message.Replace(replacement.Key, replacement.Value);
                }
            }
            return message;
        }

        public static async Task<Dictionary<string, string>> GetReplacementsAsync(DataRow dr, Dictionary<string, string> DefaultTokens)
        {
            await Task.Delay(0);
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            if (DefaultTokens != null)
            {
                foreach (var token in DefaultTokens)
                {
                    replacements.Add(token.Key, token.Value);
                }
            }
            // Columns are added only when no default already holds the same {{ColumnName}} key, so
            // defaults take precedence. A DBNull cell becomes an empty string through ToString. dr
            // must not be null, because its Table is read.
            DataTable dt = dr.Table;
            foreach (DataColumn dc in dt.Columns)
            {
                if (!replacements.ContainsKey("{{" + dc.ColumnName + "}}"))
                {
                    replacements.Add("{{" + dc.ColumnName + "}}", dr[dc.ColumnName].ToString());
                }
            }
            return replacements;
        }

        public TemplateHelper()
            : base()
        {

        }

        public TemplateHelper(IDbContext dbContext)
        {

        }

        /// <summary>
        /// Works like the async version minus the {{tenant-asseturl}} step, so that placeholder is
        /// filled only if a default token or a column supplies it. A null or empty template is
        /// returned as it came.
        /// </summary>
        public string GetTemplatedText(SelectRequest request, string TemplateText, Dictionary<string, string> DefaultTokens, DataRow tokens)
        {
            Dictionary<string, string> replacements = GetReplacements(tokens, DefaultTokens);            
            var message = TemplateText;
            if (!string.IsNullOrEmpty(message))
            {
                foreach (var replacement in replacements)
                {
                    message = message.Replace(replacement.Key, replacement.Value);
                }
            }
            return message;
        }

        public static Dictionary<string, string> GetReplacements(DataRow dr, Dictionary<string, string> DefaultTokens)
        {
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            if(DefaultTokens!=null)
            {
                foreach (var token in DefaultTokens)
                {
                    replacements.Add(token.Key, token.Value);
                }
            }
            DataTable dt = dr.Table;
            foreach (DataColumn dc in dt.Columns)
            {
                if(!replacements.ContainsKey("{{" + dc.ColumnName + "}}"))
                {
                    // Example: a row whose column Code holds 42, with no defaults, yields the
                    // single entry {{Code}} → 42.
                    replacements.Add("{{" + dc.ColumnName + "}}", dr[dc.ColumnName].ToString());
                }
            }
            return replacements;
        }
    }
}
