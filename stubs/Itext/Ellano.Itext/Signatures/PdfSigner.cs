// Stands in for the project's iText 7 signing fork (Ellano.Itext.Signatures), whose source is not here
// and which no registry serves: only the members the project calls. The signature is a detached CMS
// (PKCS#7, or CAdES with the signing-certificate-v2 attribute) built with BouncyCastle over the
// document's byte range; PDFsharp writes the signature field, its appearance and the byte range.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Itext.IO.Image;
using Ellano.Itext.Kernel.Geom;
using Ellano.Itext.Kernel.Pdf;
using iText.Layout.Font;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Ess;
using Org.BouncyCastle.Asn1.Nist;
using PkcsObjectIdentifiers = Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Annotations;
using PdfDocumentOpenMode = PdfSharp.Pdf.IO.PdfDocumentOpenMode;
using PdfSharp.Pdf.Signatures;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace Ellano.Itext.Signatures
{
    public interface IExternalSignature
    {
        string GetHashAlgorithm();

        string GetEncryptionAlgorithm();

        byte[] Sign(byte[] message);
    }

    /// <summary>
    /// Declares no members in this stub, unlike iText 7's ICrlClient, which declares GetEncoded for
    /// fetching CRL bytes; the same holds for IOcspClient and ITSAClient below, whose iText
    /// counterparts fetch OCSP responses and timestamp tokens.
    /// </summary>
    public interface ICrlClient
    {
    }

    public interface IOcspClient
    {
    }

    public interface ITSAClient
    {
    }

    public class PrivateKeySignature : IExternalSignature
    {
        private readonly ICipherParameters pk;
        private readonly string hashAlgorithm;
        private readonly string encryptionAlgorithm;

        /// <summary>Takes "SHA-256" and the like; the key decides RSA or ECDSA.</summary>
        public PrivateKeySignature(ICipherParameters pk, string hashAlgorithm)
        {
            this.pk = pk;
            this.hashAlgorithm = hashAlgorithm.Replace("-", string.Empty).ToUpperInvariant();
            encryptionAlgorithm = pk is ECPrivateKeyParameters ? "ECDSA" : pk is DsaPrivateKeyParameters ? "DSA" : "RSA";
        }

        public string GetHashAlgorithm() => hashAlgorithm;

        public string GetEncryptionAlgorithm() => encryptionAlgorithm;

        public byte[] Sign(byte[] message)
        {
            var signer = SignerUtilities.GetSigner(hashAlgorithm + "with" + encryptionAlgorithm);
            signer.Init(true, pk);
            signer.BlockUpdate(message, 0, message.Length);
            return signer.GenerateSignature();
        }
    }

    public class PdfSigner
    {
        public enum CryptoStandard
        {
            CMS,
            CADES
        }

        private readonly PdfReader reader;
        private readonly Stream outputStream;
        private readonly PdfSignatureAppearance appearance = new PdfSignatureAppearance();
        private string fieldName;

        /// <summary>
        /// The stamping properties are ignored here, whereas iText 7 reads them, for example to
        /// write the signature as an incremental update in append mode.
        /// </summary>
        public PdfSigner(PdfReader reader, Stream outputStream, StampingProperties properties)
        {
            this.reader = reader;
            this.outputStream = outputStream;
        }

        public PdfSignatureAppearance GetSignatureAppearance() => appearance;

        /// <summary>
        /// The name is stored, but SignDetached never reads it, so the signature field's name is
        /// not taken from it here; in iText 7 it names the signature field that is created.
        /// </summary>
        public void SetFieldName(string fieldName)
        {
            this.fieldName = fieldName;
        }

        /// <summary>Signs the document and writes it to the output stream, which is closed afterwards.</summary>
        public void SignDetached(IExternalSignature externalSignature, X509Certificate[] chain, ICollection<ICrlClient> crlList, IOcspClient ocspClient, ITSAClient tsaClient, int estimatedSize, CryptoStandard sigtype)
        {
            // The CRL list, the OCSP client and the TSA client are ignored here, so no revocation
            // data or timestamp token goes into the CMS, unlike iText 7, which embeds them when
            // they are given.
            StubFontResolver.Ensure();
            var signer = new CmsSigner(externalSignature, chain, sigtype, estimatedSize > 0 ? estimatedSize : 8192);
            appearance.SignerName = chain[0].SubjectDN.GetValueList(X509Name.CN).OfType<string>().FirstOrDefault() ?? chain[0].SubjectDN.ToString();
            using (var document = PdfSharp.Pdf.IO.PdfReader.Open(new MemoryStream(reader.Bytes), PdfDocumentOpenMode.Modify))
            {
                var rect = appearance.PageRect;
                var options = new DigitalSignatureOptions
                {
                    Reason = appearance.Reason,
                    Location = appearance.Location,
                    ContactInfo = appearance.Contact,
                    PageIndex = Math.Clamp(appearance.PageNumber - 1, 0, document.PageCount - 1),
                    Rectangle = rect == null ? new XRect(0, 0, 0, 0) : new XRect(rect.X, rect.Y, rect.Width, rect.Height),
                    AppearanceHandler = appearance,
                };
                DigitalSignatureHandler.ForDocument(document, signer, options);
                document.Save(outputStream, true);
            }
        }

        /// <summary>Builds the CMS SignedData over the byte range, the way iText's PdfPKCS7 lays it out.</summary>
        private sealed class CmsSigner : IDigitalSigner
        {
            private readonly IExternalSignature signature;
            private readonly X509Certificate[] chain;
            private readonly CryptoStandard standard;
            private readonly int size;

            internal CmsSigner(IExternalSignature signature, X509Certificate[] chain, CryptoStandard standard, int size)
            {
                this.signature = signature;
                this.chain = chain;
                this.standard = standard;
                this.size = size;
            }

            public string CertificateName => chain[0].SubjectDN.ToString();

            public Task<int> GetSignatureSizeAsync() => Task.FromResult(size);

            public Task<byte[]> GetSignatureAsync(Stream stream)
            {
                // The ranged stream cannot seek, so Stream.CopyTo cannot size its buffer.
                var content = new MemoryStream();
                stream.Position = 0;
                var buffer = new byte[81920];
                for (int read; (read = stream.Read(buffer, 0, buffer.Length)) > 0;) content.Write(buffer, 0, read);
                var hash = signature.GetHashAlgorithm();
                var digestAlgorithm = new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(hash), DerNull.Instance);
                var attributes = new Asn1EncodableVector
                {
                    new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.ContentType, new DerSet(PkcsObjectIdentifiers.Data)),
                    new Org.BouncyCastle.Asn1.Cms.Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(DigestUtilities.CalculateDigest(hash, content.ToArray())))),
                };
                if (standard == CryptoStandard.CADES)
                {
                    var certHash = DigestUtilities.CalculateDigest(hash, chain[0].GetEncoded());
                    var issuerSerial = new IssuerSerial(new GeneralNames(new GeneralName(chain[0].IssuerDN)), new DerInteger(chain[0].SerialNumber));
                    attributes.Add(new Org.BouncyCastle.Asn1.Cms.Attribute(PkcsObjectIdentifiers.IdAASigningCertificateV2,
                        new DerSet(new SigningCertificateV2(new[] { new EssCertIDv2(digestAlgorithm, certHash, issuerSerial) }))));
                }
                var signedAttributes = new DerSet(attributes);
                var signatureValue = signature.Sign(signedAttributes.GetEncoded(Asn1Encodable.Der));
                var encryptionAlgorithm = signature.GetEncryptionAlgorithm() == "RSA"
                    ? new AlgorithmIdentifier(PkcsObjectIdentifiers.RsaEncryption, DerNull.Instance)
                    : new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha256);
                var signerInfo = new SignerInfo(
                    new SignerIdentifier(new IssuerAndSerialNumber(chain[0].IssuerDN, chain[0].SerialNumber)),
                    digestAlgorithm, signedAttributes, encryptionAlgorithm, new DerOctetString(signatureValue), null);
                var certificates = new DerSet(chain.Select(c => (Asn1Encodable)X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(c.GetEncoded()))).ToArray());
                var signedData = new SignedData(new DerSet(digestAlgorithm), new ContentInfo(PkcsObjectIdentifiers.Data, null), certificates, null, new DerSet(signerInfo));
                return Task.FromResult(new ContentInfo(PkcsObjectIdentifiers.SignedData, signedData).GetEncoded(Asn1Encodable.Der));
            }
        }
    }

    public class PdfSignatureAppearance : IAnnotationAppearanceHandler
    {
        public enum RenderingMode
        {
            DESCRIPTION,
            NAME_AND_DESCRIPTION,
            GRAPHIC_AND_DESCRIPTION,
            GRAPHIC
        }

        private ImageData image;
        private ImageData signatureGraphic;
        private RenderingMode renderingMode = RenderingMode.DESCRIPTION;
        private DateTime signDate = DateTime.Now;

        internal string Reason { get; private set; }

        internal string Location { get; private set; }

        internal string Contact { get; private set; }

        internal Rectangle PageRect { get; private set; }

        internal int PageNumber { get; private set; } = 1;

        internal string SignerName { get; set; }

        public PdfSignatureAppearance SetReason(string reason) { Reason = reason; return this; }

        public PdfSignatureAppearance SetLocation(string location) { Location = location; return this; }

        public PdfSignatureAppearance SetContact(string contact) { Contact = contact; return this; }

        public PdfSignatureAppearance SetPageRect(Rectangle pageRect) { PageRect = pageRect; return this; }

        public PdfSignatureAppearance SetPageNumber(int pageNumber) { PageNumber = pageNumber; return this; }

        public PdfSignatureAppearance SetImage(ImageData image) { this.image = image; return this; }

        public PdfSignatureAppearance SetSignatureGraphic(ImageData signatureGraphic) { this.signatureGraphic = signatureGraphic; return this; }

        public PdfSignatureAppearance SetRenderingMode(RenderingMode renderingMode) { this.renderingMode = renderingMode; return this; }

        internal PdfSignatureAppearance SetSignDate(DateTime signDate) { this.signDate = signDate; return this; }

        /// <summary>Draws the background image, the signature graphic and the description text.</summary>
        void IAnnotationAppearanceHandler.DrawAppearance(XGraphics gfx, XRect rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0) return;
            if (image != null) DrawImage(gfx, image, rect);
            var textRect = rect;
            if (signatureGraphic != null && (renderingMode == RenderingMode.GRAPHIC_AND_DESCRIPTION || renderingMode == RenderingMode.GRAPHIC))
            {
                var graphicRect = renderingMode == RenderingMode.GRAPHIC ? rect : new XRect(rect.X, rect.Y, rect.Width / 2, rect.Height);
                DrawImage(gfx, signatureGraphic, graphicRect);
                if (renderingMode == RenderingMode.GRAPHIC) return;
                textRect = new XRect(rect.X + rect.Width / 2, rect.Y, rect.Width / 2, rect.Height);
            }
            var lines = new List<string> { "Digitally signed by " + SignerName, "Date: " + signDate.ToString("yyyy.MM.dd HH:mm:ss zzz") };
            if (!string.IsNullOrEmpty(Reason)) lines.Add("Reason: " + Reason);
            if (!string.IsNullOrEmpty(Location)) lines.Add("Location: " + Location);
            var size = Math.Min(8, textRect.Height / lines.Count / 1.2);
            var font = new XFont(StubFontResolver.DefaultFamily, size);
            for (int i = 0; i < lines.Count; i++)
                gfx.DrawString(lines[i], font, XBrushes.Black, textRect.X + 1, textRect.Y + size * (1.2 * i + 1));
        }

        private static void DrawImage(XGraphics gfx, ImageData data, XRect rect)
        {
            using (var xImage = XImage.FromStream(new MemoryStream(data.Bytes)))
                gfx.DrawImage(xImage, rect);
        }
    }
}
