/*
 * Turns text into a QR code rendered as a PNG and returns it as a base64 data URI that can be used
 * directly as an image source.
 */
using QRCoder;
using System;

namespace Ellano.Core.Helpers
{
    public class QRCodeHelper
    {
        public static string GenerateQRCode(string PlanText)
        {            
            var qrCode = "";            
            QRCodeGenerator qrGenerator = new QRCodeGenerator();            
            // Level Q error correction lets the code still scan with roughly a quarter of its data
            // damaged.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(PlanText, QRCodeGenerator.ECCLevel.Q);            
            PngByteQRCode qrCode1 = new PngByteQRCode(qrCodeData);            

            // Each QR module is drawn as a 20-pixel square.
            byte[] png = qrCode1.GetGraphic(20);
            qrCode = "data:image/png;base64," + Convert.ToBase64String(png);
            return qrCode;
        }
    }
}
