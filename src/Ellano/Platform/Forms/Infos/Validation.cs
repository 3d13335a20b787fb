/*
 * Describes one validation rule for a form property, with a type, a regular expression and an
 * error message, stored in ellanoforms_validations. GetQuery reads that table with a plain Select.
 * GetDefaultSort orders by validationid descending, so the row with the highest id comes first.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class Validation : BaseInfo, IInfo
    {
        public long ValidationId { get; set; }

        public string ValidationType { get; set; }

        public string RegularExp { get; set; }

        public string ErrorMessage { get; set; }

        public long FormPropertyId { get; set; }

        public enum Property
        {
            ValidationId,
            ValidationType,
            RegularExp,
            Text,
            FormPropertyId
        }

        public string __TableName
        {
            get
            {
                return "ellanoforms_validations";
            }
        }

        public override Select GetQuery()
        {
            return new Select("ellanoforms_validations");
        }

        #region Sorting

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("validationid", SortOrder.Desc));            
            return sortList;
        }
        #endregion
    } 
}
