using System.IO;
using SkiaSharp;

namespace ValnoLor
{     
    /// <summary>
    /// 图片加防伪水印
    /// </summary>
    public static class WaterSignHelper
    {
        /// <summary>
        /// Empty or null paths return at once; otherwise the watermark picture is drawn at the
        /// source picture's bottom-right corner and the source is saved in place, in its own format.
        /// </summary>
        public static void PutWaterSign(string srcImg, string waterSignImg)
        {
            if (string.IsNullOrEmpty(srcImg) || string.IsNullOrEmpty(waterSignImg))
                return;
            SKEncodedImageFormat format;
            using (SKCodec codec = SKCodec.Create(srcImg))
            {
                format = codec.EncodedFormat;
            }
            using (SKBitmap src = SKBitmap.Decode(srcImg))
            using (SKBitmap sign = SKBitmap.Decode(waterSignImg))
            {
                using (SKCanvas canvas = new SKCanvas(src))
                {
                    canvas.DrawBitmap(sign, src.Width - sign.Width, src.Height - sign.Height);
                }
                using (SKImage image = SKImage.FromBitmap(src))
                using (SKData data = image.Encode(format, 100))
                using (FileStream fs = File.Create(srcImg))
                {
                    data.SaveTo(fs);
                }
            }
        }
    }
}
