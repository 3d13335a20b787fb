using QRCoder;
using System;
using System.Drawing;

namespace Ellano.Core.Helpers
{
    public class QRCodeHelper
    {
        public static string GenerateQRCode(string PlanText)
        {            
            var qrCode = "";            
            QRCodeGenerator qrGenerator = new QRCodeGenerator();            
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(PlanText, QRCodeGenerator.ECCLevel.Q);            
            QRCode qrCode1 = new QRCode(qrCodeData);            

            // GetGraphic(20) draws each QR module as 20 pixels square, so image size grows with
            // the module count that the text length and ECC level Q decide.
            using (Bitmap bitMap = qrCode1.GetGraphic(20))
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    bitMap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    // The data URI prefix lets a page embed the PNG inline without a separate
                    // file.
                    qrCode = "data:image/png;base64," + Convert.ToBase64String(ms.ToArray());
                }
            }
            return qrCode;
        }
    }
}
