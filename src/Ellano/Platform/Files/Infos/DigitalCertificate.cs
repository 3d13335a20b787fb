/*
 * Describes a certificate row and builds the query that lists certificates. GetQuery joins each
 * certificate to document files through pathid, and GetDefaultSort orders the results by
 * CertificateId ascending.
 */
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Files.Infos {
	public class DigitalCertificate:BaseInfo, IInfo {
		public long CertificateId { get; set; }
		public string CertificateName { get; set; }
		public string Path { get; set; }
		public string ImgUrl { get; set; }
		public string Reason { get; set; }
		public string Location { get; set; }
		public string Password { get; set; }
		public long HashAlgorithm { get; set; }
		public string SignatureField { get; set; }

		public long PathId { get; set; }
		public long ImageUrlId { get; set; }
		public decimal SignatureHeight { get; set; }
		public decimal SignatureWidth { get; set; }

		public string __TableName {get {return "galmeliodms_digitalcertificates";}}
		
		#region TableQueriesData
		public override Select GetQuery() {
			// Every selected column comes from the certificate table; the joined files table only
			// decides which rows qualify.
			var columns=new string[]{"galmeliodms_digitalcertificates.CertificateId","galmeliodms_digitalcertificates.certificatename","galmeliodms_digitalcertificates.path","galmeliodms_digitalcertificates.imgurl","galmeliodms_digitalcertificates.reason","galmeliodms_digitalcertificates.location","galmeliodms_digitalcertificates.password","galmeliodms_digitalcertificates.hashalgorithm","galmeliodms_digitalcertificates.signaturefield","galmeliodms_digitalcertificates.pathid","galmeliodms_digitalcertificates.imageurlid","galmeliodms_digitalcertificates.tenantid","galmeliodms_digitalcertificates.signatureheight","galmeliodms_digitalcertificates.signaturewidth"};
			// The inner join drops certificates whose pathid matches no document file. A document
			// with two files yields two identical certificate rows, since no file column is
			// selected, and Distinct folds them back into one.
			var query = new Select("galmeliodms_digitalcertificates").Columns(columns).InnerJoin("EllanoForms_DocumentFiles",Exp.EqColumns("galmeliodms_digitalcertificates.pathid","EllanoForms_DocumentFiles.DocumentId") ).Distinct();
			
			return query;
		}

		public SortList GetDefaultSort() {
			var sorts=new SortList();
			
			 // Sorting by the key column gives a repeatable order.
			 sorts.Add(new Sort("CertificateId",Ellano.Data.Enums.SortOrder.Ascending));
			return sorts;
		}
		#endregion
		
		#region IProperty
			public enum Property {
				CertificateId,
				TenantId,
			}
		#endregion
	}
}
