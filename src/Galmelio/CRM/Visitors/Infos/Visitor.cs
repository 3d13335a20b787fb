/*
 * Maps rows of galmeliocrm_visitors for the data layer, with extra fields filled from a joined
 * read. GetQuery joins each visitor to its host employee, its stage and that stage's status. The
 * same query turns the numeric visit purpose and title into text labels with SQL CASE expressions.
 * GetDefaultSort orders results by VisitorId descending. The Property enum lists field names, but
 * it does not match the properties exactly: it has StageId, TenantId, StatusId, VersionguId and
 * CreatedDate, and it lacks EmployeeId, Agreement and PurposeOfVisitType.
 */
namespace Galmelio.CRM.Visitors.Infos
{

    using System;
    using Ellano.Platform.Data;
    using Ellano.Data.Sorting;
    using Ellano.Data.Sql;
    using Ellano.Data.Expressions;
    using Ellano.Platform.Managers;

    /// <summary>
    /// Visitor record stored in galmeliocrm_visitors, read through GetQuery with the host employee
    /// and stage status joined in.
    /// </summary>
    public class Visitor
        : BaseInfo, IInfo
    {
        public long VisitorId { get; set; } 
        public int PurposeOfVisit { get; set; } 
        public int Title { get; set; } 
        public int VisitorType { get; set; } 
        public long SeriesId { get; set; } 
        public long EmployeeId { get; set; } 
        public long TemplateId { get; set; } 
        public int RefStatusId { get; set; } 
        public long Installedappid { get; set; } 
        public string Code { get; set; } 
        public string Reason { get; set; } 
        public string EmailId { get; set; } 
        public string ComingFrom { get; set; } 
        public string MobileNumber { get; set; } 
        /// <summary>
        /// Filled by the CASE in GetQuery: purposeofvisit 1 gives Interview and 5 gives Others, and
        /// any value outside 1–5 gives NULL.
        /// </summary>
        public string PurposeOfVisitType { get; set; } 
        /// <summary>
        /// Built in SQL as concat(firstname, lastname) with no separator, so "A" and "B" become
        /// "AB".
        /// </summary>
        public string HostName { get; set; } 
        public string FullName { get; set; } 
        public string OrganizationName { get; set; } 
        public string NewCheckIn { get; set; } 
        public string PreInvite { get; set; } 
        /// <summary>
        /// Filled by the CASE in GetQuery: title 1 gives Mr, 2 gives Miss, and any other value
        /// gives NULL.
        /// </summary>
        public string TitleName { get; set; } 
        public string StageStatusName { get; set; } 
        public string AccessCode { get; set; } 
        public bool FutureInvitation { get; set; } 
        public DateTime TimeOfVisit { get; set; } 
        public DateTime DateOfVisit { get; set; } 
        /// <summary>
        /// The agreement column is not in GetQuery's column list.
        /// </summary>
        public bool Agreement { get; set; } 
        public string PhotoUrl { get; set; } 

        public string __TableName
        {
            // The same table name is used by GetQuery and by the UpdateVisitorBeenHere update.
            get { return "galmeliocrm_visitors"; }
        }

        public SortList GetDefaultSort()
		{
			var sortList = new SortList();
			// A descending sort lists newer ids first, so visitor 500 comes before 120.
			sortList.Add(new Sort("VisitorId", Ellano.Data.Enums.SortOrder.Descending));
			return sortList;
		}

         public override Select GetQuery()
        {
            // Reason, SeriesId, TemplateId, VisitorType, NewCheckIn and PreInvite are not
            // selected, while v.CreatedDate is selected although the class has no property for it.
            var columns = new[] { "v.mobilenumber", "v.employeeid", "v.photourl", "v.installedappid", "v.organizationname", "v.comingfrom", "v.accesscode", "v.visitorid", "v.code", "v.emailid", "v.FullName", "v.title", "v.FutureInvitation", "v.TimeOfVisit", "v.DateOfVisit", "v.CreatedDate", "v.purposeofvisit", "ss.stagestatusname", "ss.refstatusid", "Case when purposeofvisit=1 then 'Interview'  when purposeofvisit=2 then 'Official Meeting'  when purposeofvisit=3 then 'Meeting an Employee'  when purposeofvisit=4 then 'Package Delivery' when purposeofvisit=5 then 'Others' end as purposeofvisittype", "concat(e.firstname, e.lastname) AS HostName", "Case when title=1 then 'Mr'  when title=2  then 'Miss' end as TitleName", };
            // Every join is an inner join, so a visitor missing a matching employee, stage or
            // stage-status row is left out of the results.
            return new Select("galmeliocrm_visitors v")
                           .Columns(columns)
                           .InnerJoin("galmeliocrm_employees e", Exp.EqColumns("e.employeeid", "v.employeeid"))
                           .InnerJoin("ellano_stages s", Exp.EqColumns("v.stageid", "s.stageid"))
                           .InnerJoin("ellano_stagestatus ss", Exp.EqColumns("ss.stagestatusid", "s.stagestatusid"))
                ;
        }

        public enum Property
        { 
           
             VisitorId          
            ,StageId            
            ,TenantId           
            ,StatusId           
            ,PurposeOfVisit     
            ,Title              
            ,SeriesId           
            ,Code               
            ,Reason             
            ,EmailId            
            ,ComingFrom         
            ,VersionguId        
            ,MobileNumber
            ,FullName
            ,NewCheckIn
            ,PreInvite
            ,AccessCode
            ,FutureInvitation
            ,TimeOfVisit
            ,DateOfVisit
            ,HostName
            ,OrganizationName
            ,TitleName
            ,VisitorType
            ,TemplateId
            ,Installedappid
            ,PhotoUrl
            ,CreatedDate
            ,StageStatusName
            ,RefStatusId

        }
    }
}
