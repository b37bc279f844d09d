/*
 * Scales an image file to an exact size and saves it as a JPEG at a given quality.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace WACommon.Web
{
    public static class ImageHelper
    {
        public static void ResizeImages(String src, String dest, Size size, long quality)
        {
            using (Image image = Image.FromFile(src))
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Drawing into the full target rectangle stretches the image, so its aspect
                    // ratio is not kept.
                    g.DrawImage(image, 0, 0, size.Width, size.Height);
                }
                EncoderParameters ps = new EncoderParameters(1);
                ps.Param[0] = new EncoderParameter(Encoder.Quality, quality);
                // Uses the installed JPEG encoder so that the quality parameter applies, whatever
                // extension dest has.
                bitmap.Save(dest, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), ps);
            }
        }
    }
}
