/*
 * Links a doc property of one doc type to a parent doc type, naming which parent doc properties
 * supply the id and the text for the link. GetQuery reads ellanoforms_docpropertyrelations and
 * joins doc types twice and doc properties three times, so every referenced id comes back with its
 * name. GetDefaultSort returns the highest relation id first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Data;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Forms.Infos
{
    public class DocPropertyRelation : BaseInfo, IInfo
    {
        public long DocPropertyRelationId { get; set; }
        public long DocTypeId { get; set; }
        public string DocTypeName { get; set; }
        public long DocPropertyId { get; set; }
        public string DocPropertyName { get; set; }
        public long IndexNumber { get; set; }
        public long ParentDocTypeId { get; set; }
        public string ParentDoctypeName { get; set; }
        /// <summary>
        /// ParentDocTypeIdValue and ParentDocTypeTextValue hold docpropertyid values; GetQuery
        /// joins each to ellanoforms_docproperties to fill ParentDocTypeIdValueName and
        /// ParentDocTypeTextValueName.
        /// </summary>
        public long ParentDocTypeIdValue { get; set; }
        public long ParentDocTypeTextValue { get; set; }
        public long AppDocTypeId { get; set; }
        public string ParentDocTypeIdValueName { get; set; }
        public string ParentDocTypeTextValueName { get; set; }

        public string __TableName => "vw_ellanoforms_doctyperelationsinfo";

        /// <summary>
        /// Every join is an inner join, so a relation appears only when all five references match;
        /// for example, one whose parentdoctypetextvalue matches no doc property is left out
        /// entirely.
        /// </summary>
        public override Select GetQuery()
        {
            return new Select("ellanoforms_docpropertyrelations dpr").Columns(new string[] { 
                "dpr.docpropertyrelationid" , "dpr.appdoctypeid" , 
                "dpr.docpropertyid" , "dpr.doctypeid" ,
                "dpr.indexnumber" , "dpr.parentdoctypeid" ,
                "dpr.parentdoctypeidvalue" , "dpr.parentdoctypetextvalue",
                "dt.doctypename as doctypename" , "pdt.doctypename as parentdoctypename" ,
                "dp.docpropertyname" , "pdpid.docpropertyname as parentdoctypeidvaluename",
                "pdptext.docpropertyname as parentdoctypetextvaluename"}).InnerJoin("ellanoforms_doctypes dt", Exp.EqColumns("dpr.doctypeid" , " dt.doctypeid"))
                .InnerJoin("ellanoforms_doctypes pdt", Exp.EqColumns("dpr.parentdoctypeid " , "pdt.doctypeid"))
                .InnerJoin("ellanoforms_docproperties dp" ,  Exp.EqColumns("dpr.docpropertyid" ,"dp.docpropertyid"))
                .InnerJoin("ellanoforms_docproperties pdpid",  Exp.EqColumns("dpr.parentdoctypeidvalue" , "pdpid.docpropertyid"))
                .InnerJoin("ellanoforms_docproperties pdptext" , Exp.EqColumns("dpr.parentdoctypetextvalue", "pdptext.docpropertyid"));
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("DocPropertyRelationId", SortOrder.Desc));
            return sort;
        }
        /// <summary>
        /// ParentDocPropertyId has no matching property or selected column in this class.
        /// </summary>
        public enum Property
        {
            DocPropertyRelationId,
            DocTypeId,
            DocPropertyId,
            ParentDocTypeId,
            ParentDocPropertyId,
            AppDocTypeId
        }
    }
}
