/*
 * Serves visitor records for the crm app: lookups by id, code or mobile number, a duplicate check
 * on mobile number or email, an agreement flag update, a photo save, and rendering a visitor's
 * print HTML from a stored template. The single-record lookups AND one equality condition onto the
 * filter already on the incoming SelectRequest, write it back, and fetch one Visitor through
 * GetSingleAsync, so the request object is changed and keeps that condition if it is reused. The
 * HTML path finds the template stored for the visitor template provider name, loads the visitor
 * both as an entity and as a raw row, and fills {{token}} placeholders with HTML-encoded values.
 * Writes go straight to the galmeliocrm_visitors table through SQL text or an Update statement.
 */
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Galmelio.CRM.Visitors.Infos;
using Ellano.Platform.Templates.Infos;
using Ellano.Platform.Templates.Managers;
using Ellano.Platform.Templates.Helpers;
using System.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data;
using System;
using System.Web;
using System.Text.Json;

namespace Galmelio.CRM.Visitors.Managers
{
    /// <summary>
    /// Registered for IVisitorManager in VisitorsDependencyProvider; methods carrying SelectMethod
    /// or ActionMethod attributes are tagged with API names under the visitors module, while the
    /// rest, such as GetVisitorsAsync, are called from inside this class.
    /// </summary>
    internal class VisitorManager : BaseManager, IVisitorManager
    {
        /// <summary>
        /// ANDs a VisitorId equality onto whatever filter the request already carries, stores it
        /// back on the request, and returns one matching Visitor; GetVisitorshtmlAsync uses this to
        /// confirm the visitor exists before rendering.
        /// </summary>
        public async Task<SelectResponse<Visitor>> GetVisitorByIdAsync(SelectRequest request, long VisitorId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Visitor.Property.VisitorId.ToString(), VisitorId);
            request.Filter(exp);
            return await GetSingleAsync<Visitor>(request);
        }

        [SelectMethod(ApiName = "Get visitors Html", AppName = "crm", Description = "Get visitors Html", UniqueName = "galmelio_transact_visitors_GetvisitorsHtml", MethodName = "getvisitorshtml", ModuleName = "visitors", PackageName = "galmelio", ParamName1 = "visitorid")]
        public async Task<SelectResponse<PrintTemplate>> GetVisitorshtmlAsync(SelectRequest srequest, long VisitorId)
        {
            long templateid = 0;
            var templateManager = DependencyConfig.Resolve<ITemplateManager>();
            // Only the first template returned for the visitor provider name is used; if none
            // exists, templateid stays 0 and is still passed to GetTemplateAsync below.
            SelectResponse<List<Template>> templateInfos = await templateManager.GetTemplatesAsync(srequest, "Galmelio_Extension_CRM_CRM_TemplateProvider_Visitors");
            if (templateInfos.Result != null && templateInfos.Result.Count > 0)
            {
                templateid = templateInfos.Result[0].TemplateId;
            }

            var result = new SelectResponse<PrintTemplate>();
            var printTemplate = new PrintTemplate();
            // This call leaves the VisitorId condition on srequest's filter.
            SelectResponse<Visitor> VisitorInfo_ = await GetVisitorByIdAsync(srequest, VisitorId);
            if (VisitorInfo_.Result == null) return SelectResponse<PrintTemplate>.CreateErrorResponse("1", "visitor  Not Found");
            // From here on the id is taken from the loaded record rather than the argument.
            var visitor = VisitorInfo_.Result.VisitorId;
            var _dbContext = DependencyConfig.Resolve<IDbContext>();
            TemplateHelper helper = new TemplateHelper(_dbContext);
            var param = new List<Parameter>();
            // Raw row read of the same visitor; every token value except host name and purpose
            // comes from these columns, and a DBNull cell becomes an empty string through
            // ToString.
            var select = new Select()
                .AllColumns()
                .From("galmeliocrm_visitors")
                .Where("visitorid", visitor);
            param.Add(new Parameter("visitorid", visitor));
            var dt = await GetDataTableAsync(srequest, select, param);

            // The VisitorId condition is ANDed onto the filter a second time; this entity supplies
            // HostName and PurposeOfVisitType for the tokens.
            var exp = srequest.Filter();
            exp &= Exp.Eq(Visitor.Property.VisitorId.ToString(), visitor);
            srequest.Filter(exp);
            SelectResponse<Visitor> data = await GetSingleAsync<Visitor>(srequest);

            if (data.Result == null)
            {

                return SelectResponse<PrintTemplate>.CreateErrorResponse("1", "visitor  Not Found");
            }

            // Resetting the filter keeps the visitor conditions added above from being applied to
            // the template query that follows.
            srequest.Filter(null);
            SelectResponse<Template> tInfo = await templateManager.GetTemplateAsync(srequest, templateid);
            var templateInfo = tInfo.Result;
            if (templateInfo == null) return SelectResponse<PrintTemplate>.CreateErrorResponse("1", "Template Not Found");
            Dictionary<string, string> DefaultTokens = new Dictionary<string, string>();

            // Placeholders are searched for only after the stored template text has been
            // URL-decoded.
            var template = HttpUtility.UrlDecode(templateInfo.TemplateText.ToString());
            var multiTemplateText = "";
            var tabletemp = "";

            // Each Replace rewrites the shared template string, so once a token has been filled no
            // later row can match it; multiTemplateText ends as the template after the last row
            // and stays empty when dt has no rows.
            foreach (DataRow row in dt.Rows)
            {
                string Name = (row["fullname"]).ToString();
                string ComingFrom = (row["ComingFrom"]).ToString();
                string MobileNumber = (row["MobileNumber"]).ToString();
                string HostPerson = data.Result.HostName;
                string photoUrl = (row["PhotoUrl"]).ToString();
                var Code = (row["Code"]);
                string CreatedDate = (row["CreatedDate"]).ToString();
                var Purposeofvisit = data.Result.PurposeOfVisitType;
                
                // Matching is case-sensitive: every token is lowercase except {{HostName}}. Values
                // are HTML-encoded so markup characters in visitor data render as text, e.g. "A&B"
                // is inserted as "A&amp;B".
                if (template.Contains("{{fullname}}"))
                {
                    template = template.Replace("{{fullname}}", HttpUtility.HtmlEncode(Name.ToString()));
                }
                if (template.Contains("{{comingfrom}}"))
                {
                    template = template.Replace("{{comingfrom}}", HttpUtility.HtmlEncode(ComingFrom.ToString()));
                }
                if (template.Contains("{{purposeofvisit}}"))
                {
                    template = template.Replace("{{purposeofvisit}}", HttpUtility.HtmlEncode(Convert.ToString(Purposeofvisit)));
                }
                if (template.Contains("{{phonenumber}}"))
                {
                    template = template.Replace("{{phonenumber}}", HttpUtility.HtmlEncode(MobileNumber.ToString()));
                }
                if (template.Contains("{{code}}"))
                {
                    template = template.Replace("{{code}}", HttpUtility.HtmlEncode(Code.ToString()));
                }
                if (template.Contains("{{createddate}}"))
                {
                    template = template.Replace("{{createddate}}", HttpUtility.HtmlEncode(CreatedDate.ToString()));
                }
                if (template.Contains("{{photourl}}"))
                {
                    template = template.Replace("{{photourl}}", HttpUtility.HtmlEncode(photoUrl.ToString()));
                }
                if (template.Contains("{{HostName}}"))
                {
                    template = template.Replace("{{HostName}}", HttpUtility.HtmlEncode(HostPerson.ToString()));
                }
                multiTemplateText = template;
            }
            // PkId echoes the requested VisitorId and FileName is fixed, whatever template was
            // used.
            printTemplate.PrintHTML = multiTemplateText;
            printTemplate.FileName = "Visitors";
            printTemplate.PkId = VisitorId;
            result.Result = printTemplate;
            return result;
        }

        [SelectMethod(ApiName = "Get  pre visitors", AppName = "crm", Description = "Get pre visitors", UniqueName = "galmelio_transact_visitors_Getprevisitors", MethodName = "Getprevisitors", ModuleName = "visitors", PackageName = "galmelio", ParamName1 = "code")]
        public async Task<SelectResponse<Visitor>> GetpreVisitorsAsync(SelectRequest srequest, string code)
        {
            // Looks the visitor up by Code on top of the request's existing filter.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Visitor.Property.Code.ToString(), code);
            srequest.Filter(exp);
            SelectResponse<Visitor> visData = await GetSingleAsync<Visitor>(srequest);
            // Three outcomes: no record gives a 404 asking for a valid id; a record with
            // RefStatusId 2 gives the already-checked-out error; any other status returns the
            // record itself.
            if (visData.Result != null)
            {
                var visStatus = visData.Result.RefStatusId;
                if (visStatus != 2)
                {
                    return visData;
                }
            }
            else
            {
                return SelectResponse<Visitor>.CreateErrorResponse("404", "Please Enter A Valid Uniqueid!");
            }
            return SelectResponse<Visitor>.CreateErrorResponse("404", "you have been already checked out");
        }

        [ActionMethod(ApiName = "visitor agreement", AppName = "crm", Description = "visitor agreement", UniqueName = "galmelio_transact_visitors_visitoragreement", MethodName = "visitoragreement", ModuleName = "visitors", PackageName = "galmelio", ParamName1 = "visitorid")]
        public async Task<ActionResponse<Visitor>> VisitorAgreementAsync(ActionRequest arequest, long VisitorId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            var parameters = new List<Parameter>();

            ConnectionInfo connection = GetConnection(srequest);
            // Existence check only; it narrows srequest's filter, but the update below works from
            // its own SQL and parameter.
            SelectResponse<Visitor> visitorinfo = await GetVisitorsAsync(srequest, VisitorId);
            if (visitorinfo.Result != null)
            {
                parameters.Add(new Parameter("@visitorid", VisitorId));
                // Parameterized on @visitorid; the affected-row count in sqlvoucher is not
                // inspected, so success is reported once the visitor was found and the statement
                // ran without throwing.
                var Agreementupdate = "update galmeliocrm_visitors set agreement=true where visitorid=@visitorid";
                int sqlvoucher = await _dbContext.ExecuteAsync(connection, Agreementupdate, InstructionType.Insert, parameters);
                return ActionResponse<Visitor>.CreateSuccessResponse("Agreement Success", null);
            }
            return ActionResponse<Visitor>.CreateErrorResponse("", "Visitor Not Found");
        }

        [ActionMethod(ApiName = "check Mobile Number", AppName = "crm", Description = "check Mobile Numbert", UniqueName = "galmelio_transact_visitors_checkMobileNumber", MethodName = "checkmobilenumber", ModuleName = "visitors", PackageName = "galmelio", ParamName1 = "mobilenumber", ParamName2 = "emailid")]
        public async Task<ActionResponse<Visitor>> checkMobileNumberAsync(ActionRequest arequest, string mobileNumber, string emailId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            var parameters = new List<Parameter>();

            ConnectionInfo connection = GetConnection(srequest);
            // The two conditions are ORed, so a row matching only the mobile number, or only the
            // email, is enough to return the error.
            var sql = new Select("galmeliocrm_visitors")
                .AllColumns()
                .Where(Exp.Eq("mobilenumber", mobileNumber) | Exp.Eq("emailid", emailId));

            var viparam = new List<Parameter>();
            var dt = await GetDataTableAsync(srequest, sql);
            // Any returned row counts as a duplicate; an empty table means the pair is free and
            // success is returned with no data.
            if (dt.Rows.Count > 0)
                return ActionResponse<Visitor>.CreateErrorResponse("", "Mobile Number And Email Id Alredy Exit");
            return ActionResponse<Visitor>.CreateSuccessResponse("success", null);
        }

        [SelectMethod(ApiName = "getvisitorsbymobilenumber", AppName = "crm", Description = "getvisitorsbymobilenumber", UniqueName = "galmelio_transact_visitors_getvisitorsbymobilenumber", MethodName = "visitorsbymobilenumber", ModuleName = "visitors", PackageName = "galmelio", ParamName1 = "mobilenumber")]
        public async Task<SelectResponse<Visitor>> VisitorsbyMobileNumberAsync(SelectRequest srequest, string MobileNumber)
        {
            // Same filter pattern as the id lookups, keyed on the mobile number instead.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Visitor.Property.MobileNumber.ToString(), MobileNumber);
            srequest.Filter(exp);
            return await GetSingleAsync<Visitor>(srequest);
        }


        [SelectMethod(ApiName ="getinstallappid", AppName ="crm",Description ="getinstallappid", UniqueName ="galmelio_crm_visitors_getinstallappid",MethodName ="getinstallappid",ModuleName ="visitors",PackageName ="galmelio",ParamName1 = "visitorid")]
        public async Task<SelectResponse<Visitor>> GetInstallappAsync(SelectRequest srequest, long VisitorId)
        {
            // Same VisitorId lookup as GetVisitorByIdAsync, published under its own API name.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Visitor.Property.VisitorId.ToString(), VisitorId);
            srequest.Filter(exp);
            return await GetSingleAsync<Visitor>(srequest);
        }

        

        /// <summary>
        /// Unattributed VisitorId lookup used by VisitorAgreementAsync for its existence check.
        /// </summary>
        public async Task<SelectResponse<Visitor>> GetVisitorsAsync(SelectRequest srequest, long VisitorId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(Visitor.Property.VisitorId.ToString(), VisitorId);
            srequest.Filter(exp);
            return await GetSingleAsync<Visitor>(srequest);
        }


        #region Visitor Capture

        [ActionMethod(ApiName = "VisitorCapture ", AppName = "crm", Description = "image Capture ", UniqueName = "Galmelio_crm_Visitor_Capture", MethodName = "SaveVisitorImage", ModuleName = "visitors", PackageName = "galmelio")]
        public ActionResponse SaveVisitorImageAsync(ActionRequest request, ExpandoObject obj)
        {
            // The update joins the request transaction; the commit further down runs only when
            // this method started it, leaving a caller's enclosing transaction for that caller to
            // commit.
            using (RequestTransaction requestTrans = request.BeginTransaction())
            {
                SelectRequest qr = new SelectRequest(request.Transaction);
                qr.Identity = request.Identity;
                // The payload must contain visitorid and image keys; a missing key throws
                // KeyNotFoundException and a non-numeric visitorid makes Convert.ToInt64 throw
                // FormatException, both before any update runs.
                var dobj = ((IDictionary<string, object>)obj);
                var visitorId = Convert.ToInt64(dobj["visitorid"].ToString());

                // The image string is stored unchanged in photourl, the column that later fills
                // {{photourl}} in GetVisitorshtmlAsync.
                var image = dobj["image"].ToString();
                Dictionary<string, object> Columns = new Dictionary<string, object>();
                Update photoUpdate = new Update("galmeliocrm_visitors");
                Columns.Add("photourl", image);
                photoUpdate.Values(Columns).Where(Exp.Eq("visitorid", visitorId));
                // The update touches every row with this visitorid, and updateResult.Result is
                // handed back in the success response.
                var updateResult = _repository.Execute(request, photoUpdate);
                if (requestTrans.StartedLocal) request.CommitTransaction();
                return ActionResponse.CreateSuccessResponse("Your Image Saved Successfully", updateResult.Result);

            }
        }
        #endregion
    }
}
