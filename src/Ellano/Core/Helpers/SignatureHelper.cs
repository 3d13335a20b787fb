/*
 * Renders HTML to a PDF, reads a PKCS#12 certificate and applies one detached digital signature
 * beside text that matches a field marker. Control runs SignHtmlAsync, then SignPdfAsync, then
 * SignAsync. Each stage either returns an error response or enriches the shared Signature object
 * before passing it on: the first makes the PDF and its copy, the second adds key, chain, SHA-256
 * and CAdES, and the third places and signs. The file helper and both configuration values are
 * static and shared by all calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using Ellano.Core.Helpers.Requests;
using Ellano.Dependency;
using Ellano.Itext.IO.Image;
using Ellano.Itext.Kernel.Geom;
using Ellano.Itext.Kernel.Pdf;
using Ellano.Itext.Kernel.Pdf.Canvas.Parser;
using Ellano.Itext.Kernel.Pdf.Canvas.Parser.Listener;
using Ellano.Itext.Signatures;
using Ellano.Platform.Data;
using static Ellano.Itext.Signatures.PdfSigner;

namespace Ellano.Core.Helpers
{
    public class SignatureHelper
    {
        private static readonly IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
        /// <summary>
        /// fileProvider "1" makes images load by URI from assetsUrl; any other value loads them
        /// from wwwroot under the current directory.
        /// </summary>
        private static readonly string assetsUrl = Ellano.Configurations.ConfigurationRegistry.Configuration["FileProviderConfiguration:FTPServer"];
        private static readonly string fileProvider = Ellano.Configurations.ConfigurationRegistry.Configuration["FileProvider"];

        /// <summary>
        /// Requires both Html and PdfFilePath. Any exception raised here or in the later awaited
        /// signing stages becomes a 417 error response instead of propagating.
        /// </summary>
        public static async Task<SelectResponse<string>> SignHtmlAsync(SelectRequest request, Signature signature)
        {
            try
            {
                if (!string.IsNullOrEmpty(signature.Html) && !string.IsNullOrEmpty(signature.PdfFilePath))
                {
                    var pdf = await PdfHelper.CreateFromFileAsync(signature.PdfFilePath, signature.Html);

                    if (pdf.Status != ResponseStatus.Error)
                    {
                        // Creates the target file if missing, then copies the rendered PDF over
                        // it. The target is truncated before copying, so no older content remains
                        // past the copied bytes.
                        var file = new FileInfo(signature.NewPdfFilePath);
                        // Creating and disposing at once only makes the file exist, releasing the
                        // handle so the stream below can reopen the path.
                        if (!file.Exists)
                        {
                            var myFile = file.Create();
                            myFile.Dispose();
                        }

                        using (var fs = new FileStream(signature.PdfFilePath, FileMode.OpenOrCreate))
                        {
                            using (var newPdfFs = new FileStream(signature.NewPdfFilePath, FileMode.Create))
                            {
                                fs.CopyTo(newPdfFs);
                            }
                        }

                        // The copy at NewPdfFilePath matters to SignAsync, which reads its page
                        // count before overwriting it with the signed output.
                        return await SignPdfAsync(request, signature);
                    }

                    return SelectResponse<string>.CreateErrorResponse("417", "Pdf Creation Failed : " + pdf.Message);
                }

                return SelectResponse<string>.CreateErrorResponse("417", "Html Cannot be empty");
            }
            catch (Exception ex)
            {
                return SelectResponse<string>.CreateErrorResponse("417", ex.Message);
            }
        }

        /// <summary>
        /// A null or zero-length certificate stream yields a 417 error and SignAsync is never
        /// reached. Password must not be null because it is converted with ToCharArray.
        /// </summary>
        public static async Task<SelectResponse<string>> SignPdfAsync(SelectRequest request, Signature signature)
        {
            using (Stream certificateStream = await _fileHelper.GetStreamAsync(signature.CertificatePath))
            {
                if (certificateStream != null && certificateStream.Length > 0)
                {
                    var pk12 = new Pkcs12Store(certificateStream, signature.Password.ToCharArray());
                    string alias = null;

                    // Stops at the first alias holding a private key; if none does, alias ends as
                    // the last one enumerated. Example: aliases caCert then user, with only user a
                    // key entry, selects user.
                    foreach (string a in pk12.Aliases)
                    {
                        alias = a;
                        if (pk12.IsKeyEntry(alias))
                        {
                            break;
                        }
                    }

                    signature.CipherParameters = pk12.GetKey(alias).Key;

                    // Copies the chain in store order into the plain certificate array that
                    // SignDetached takes.
                    X509CertificateEntry[] ce = pk12.GetCertificateChain(alias);
                    signature.Chain = new X509Certificate[ce.Length];
                    for (int k = 0; k < ce.Length; ++k)
                    {
                        signature.Chain[k] = ce[k].Certificate;
                    }

                    signature.DigestAlgorithm = "SHA-256";
                    signature.CryptoStandard = CryptoStandard.CADES;
                    return await SignAsync(request, signature);
                }

                return SelectResponse<string>.CreateErrorResponse("417", "Certificate does not exist");
            }
        }

        /// <summary>
        /// Signs PdfFilePath into NewPdfFilePath. Every page is scanned for text containing
        /// SignField, and the single appearance object is set from each match. Signing then happens
        /// once, so a later page with a match overwrites the rectangle and page number set by an
        /// earlier one.
        /// </summary>
        public static async Task<SelectResponse<string>> SignAsync(SelectRequest request, Signature signature)
        {
            int documentLength = 0;

            // The page count must be read before the signer's output stream below recreates this
            // file empty.
            using (PdfDocument document = new PdfDocument(new PdfReader(signature.NewPdfFilePath)))
            {
                documentLength = document.GetNumberOfPages();
            }

            // Creating the reader and the signer
            var reader = new PdfReader(signature.PdfFilePath);

            // FileMode.Create truncates NewPdfFilePath, so from here it holds only the signer's
            // output and the source is read from PdfFilePath.
            PdfSigner signer = new PdfSigner(reader, new FileStream(signature.NewPdfFilePath, FileMode.Create), new StampingProperties());

            // Creating the appearance
            PdfSignatureAppearance appearance = signer.GetSignatureAppearance();

            for (int i = 1; i <= documentLength; ++i)
            {
                // A separate document over the source is opened per page only for text extraction
                // and disposed once the chunks are collected.
                PdfDocument _reader = new PdfDocument(new PdfReader(signature.PdfFilePath));
                var listener = new FilteredEventListener();
                var strat = listener.AttachEventListener(new LocationTextExtractionStrategy());
                PdfCanvasProcessor processor = new PdfCanvasProcessor(listener);
                processor.ProcessPageContent(_reader.GetPage(i));
                // Gets back the LocationTextExtractionStrategy attached above as the first
                // delegate of the processor's listener, then reads its located chunks.
                var textChunks = ((LocationTextExtractionStrategy)new List<IEventListener>(((FilteredEventListener)processor.GetEventListener()).delegates)[0]).locationalResult;
                // Matching is a case-sensitive substring test, so a chunk "SignHere:" matches a
                // SignField of "SignHere".
                var textLocation = textChunks.Where(p => p.text.Contains(signature.SignField)).ToList();
                _reader.Dispose();

                Rectangle? page_Rect = null;

                foreach (var chunk in textLocation)
                {
                    // When several chunks match, the last one decides. The corner is start x minus
                    // 69 and end y plus 6, with the requested size: start x 200, end y 100, Width
                    // 150 and Height 50 give a 150 by 50 rectangle at (131, 106).
                    var startLocation = chunk.location.GetStartLocation().vals[0];
                    var endLocation = chunk.location.GetEndLocation().vals[1];

                    page_Rect = new Rectangle((startLocation - 69), (endLocation + 6), (float)signature.Width, (float)signature.Height);
                }

                // The N/A default is written back onto the Signature itself, so the caller sees
                // it.
                if (string.IsNullOrEmpty(signature.Loacation))
                {
                    signature.Loacation = "N/A";
                }

                if (page_Rect != null)
                {
                    // Graphic and description with a white background image when both images
                    // exist, without background when only the signature image exists, and text
                    // only when ImageUrl is empty or its file is missing.
                    if (!string.IsNullOrEmpty(signature.ImageUrl))
                    {
                        // Tildes are stripped and the result is stored back on the Signature
                        // before the existence check.
                        signature.ImageUrl = signature.ImageUrl.Replace("~", "");
                        bool fileExist = await _fileHelper.IsFileExistsAsync(signature.ImageUrl);
                        if (fileExist)
                        {
                            ImageData image;
                            if (fileProvider == "1")
                            {
                                var _imageUrl = _fileHelper.SanitizeFilePath(signature.ImageUrl);
                                Uri uri = new Uri(assetsUrl + _imageUrl);
                                image = ImageDataFactory.Create(uri);
                            }
                            else
                            {
                                var _imageUrl = _fileHelper.SanitizeFilePath(signature.ImageUrl);
                                _imageUrl = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "wwwroot/" + _imageUrl);
                                image = ImageDataFactory.Create(_imageUrl);
                            }

                            var whiteImage = "/_files/white.jpg";
                            bool whiteImageExist = await _fileHelper.IsFileExistsAsync(whiteImage);
                            if (whiteImageExist)
                            {
                                ImageData whiteImageData;
                                if (fileProvider == "1")
                                {
                                    Uri uri = new Uri(assetsUrl + whiteImage);
                                    whiteImageData = ImageDataFactory.Create(uri);
                                }
                                else
                                {
                                    whiteImage = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "wwwroot/" + whiteImage);
                                    whiteImageData = ImageDataFactory.Create(whiteImage);
                                }

                                appearance.SetReason(signature.Reason)
                                    .SetLocation(signature.Loacation)
                                    .SetPageRect(page_Rect)
                                    .SetPageNumber(i)
                                    .SetImage(whiteImageData)
                                    .SetSignatureGraphic(image)
                                    .SetContact(signature.UserName)
                                    .SetRenderingMode(PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION);
                            }
                            else
                            {
                                appearance.SetReason(signature.Reason)
                                    .SetLocation(signature.Loacation)
                                    .SetPageRect(page_Rect)
                                    .SetPageNumber(i)
                                    .SetSignatureGraphic(image)
                                    .SetContact(signature.UserName)
                                    .SetRenderingMode(PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION);
                            }
                        }
                        else
                        {
                            appearance.SetReason(signature.Reason)
                                .SetLocation(signature.Loacation)
                                .SetPageRect(page_Rect)
                                .SetPageNumber(i)
                                .SetContact(signature.UserName);
                        }
                    }
                    else
                    {
                        appearance.SetReason(signature.Reason)
                            .SetLocation(signature.Loacation)
                            .SetPageRect(page_Rect)
                            .SetPageNumber(i)
                            .SetContact(signature.UserName);
                    }

                    // SignedDate reaches the appearance through reflection on its non-public
                    // instance SetSignDate method, invoked with the date as its only argument.
                    object[] parameters = new object[] { signature.SignedDate };

                    appearance.GetType()
                    .GetMethod("SetSignDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(appearance, parameters);

                    // The field takes the SignField text as its name, and it is set only on pages
                    // where a match was found.
                    signer.SetFieldName(signature.SignField);
                }

                page_Rect = null;
            }

            // Uses the key and chain that SignPdfAsync placed on the Signature. The null arguments
            // leave out CRL, OCSP and timestamp clients.
            IExternalSignature pks = new PrivateKeySignature(signature.CipherParameters, signature.DigestAlgorithm);
            // Sign the document using the detached mode, CMS or CAdES equivalent.
            signer.SignDetached(pks, signature.Chain, null, null, null, 0, signature.CryptoStandard);

            return SelectResponse<string>.CreateSuccessResponse("Sucess", signature.NewPdfFilePath, 1);
        }


    }
}
