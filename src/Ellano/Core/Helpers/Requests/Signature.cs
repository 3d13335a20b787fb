/*
 * Carries one signing request: file paths, certificate access, appearance text and size, plus the
 * key, chain, digest and standard that SignatureHelper fills in before signing. SignedDate is
 * read-only and comes from the backing field below.
 */
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Ellano.Itext.Signatures;
using static Ellano.Itext.Signatures.PdfSigner;

namespace Ellano.Core.Helpers.Requests
{
    public class Signature
    {
        /// <summary>
        /// Defaults to the UTC time at construction; SetSignedDate is the only way to replace it,
        /// so a caller can stamp a fixed date.
        /// </summary>
        private DateTime _signedDate;

        public Signature()
        {
            _signedDate = DateTime.UtcNow;
        }

        public string UserName { get; set; }

        public string Html { get; set; }

        public string PdfFilePath { get; set; }

        public string NewPdfFilePath { get; set; }

        public string CertificatePath { get; set; }

        public string Password { get; set; }

        public string Reason { get; set; }

        public string Loacation { get; set; }

        public string ImageUrl { get; set; }

        public string SignField { get; set; }

        public decimal Height { get; set; }

        public decimal Width { get; set; }

        public X509Certificate[] Chain { get; set; }

        public ICipherParameters CipherParameters { get; set; }

        public string DigestAlgorithm { get; set; }

        public CryptoStandard CryptoStandard { get; set; }

        public string WaterMark { get; set; }

        public DateTime SignedDate => _signedDate;

        public void SetSignedDate(DateTime signedDate)
        {
            _signedDate = signedDate;
        }
    }
}
