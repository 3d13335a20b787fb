/*
 * Carries a digital certificate's details as a BaseRequest: name, path, password, image url,
 * reason and location strings plus three numeric ids. It has no logic of its own.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Files.Requests
{
    public class DigitalCertificate : BaseRequest
    {
        public string CertificateName { get; set; }
        public string Path { get; set; }
        public string Password { get; set; }
        public string ImgUrl { get; set; }
        public string Reason { get; set; }
        public string Location { get; set; }
        public long CertificateId { get; set; }
        public long PathId { get; set; }
        public long ImageUrlId { get; set; }
    }
}
