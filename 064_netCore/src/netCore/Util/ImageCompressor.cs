/*
 * Shrinks an image to a height of 100 pixels, keeping its aspect ratio, and writes the result to a
 * new file. CompressImageAndSave returns silently on any invalid argument or unsupported
 * extension. It saves the source unchanged when the source is 100 pixels tall or less. Otherwise
 * it draws a bicubic-scaled copy and encodes it according to the source file's extension: JPEG
 * uses the quality value, PNG uses default encoding, and SaveAsIcon writes a single-image icon
 * file that wraps PNG data.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Text;

namespace netCore.Util
{
    public class ImageCompressor
    {
        public static void CompressImageAndSave(string sourcePath,string outputPath, int quality = 80)
        {
            // Each rejected input returns without writing anything and without an error; quality
            // must lie in 0–100 inclusive.
            if (string.IsNullOrEmpty(sourcePath))
            {
                return;
            }
            if (string.IsNullOrEmpty(outputPath))
            {
                return;
            }
            if (!File.Exists(sourcePath))
            {
                return;
            }
            if (quality < 0 || quality > 100)
            {
                return;
            }
         
            string[] supportedExtensions = { ".png", ".jpg", ".jpeg", ".ico" };
            // The extension is lower-cased so .JPG or .Png also match; the output path's own
            // extension plays no part in choosing the format.
            var extension = Path.GetExtension(sourcePath).ToLower();
            if (!Array.Exists(supportedExtensions, e => e == extension))
            {
                return;
            }

            using (var originalImage = Image.FromFile(sourcePath))
            {
                // 计算缩放比例
                if (originalImage.Height <= 100)
                {
                    // 高度不足100像素，直接保存原图
                    originalImage.Save(outputPath, originalImage.RawFormat);
                    return;
                }
         
                // 2. 按比例缩放图片
                float ratio = (float)100 / originalImage.Height; // 缩放比率
                // The ratio scales the height to exactly 100: a 400×300 image gives a ratio of 1/3
                // and a width of round(133.3) = 133.
                int newWidth = (int)Math.Round(originalImage.Width * ratio); // 新宽度
                int newHeight = 100; // 新高度固定为100

                // 3. 创建缩放后的图片
                using (var resizedImage = new Bitmap(newWidth, newHeight))
                {
                    using (var graphics = Graphics.FromImage(resizedImage))
                    {
                        // 设置高质量渲染参数
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic; // 双三次插值
                        graphics.SmoothingMode = SmoothingMode.HighQuality;
                        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                        // 绘制缩放后的图片
                        graphics.DrawImage(originalImage, new Rectangle(0, 0, newWidth, newHeight));
                    }

                    // 4. 设置图片编码器和质量参数
                    switch (extension)
                    {
                        case ".jpg":
                        case ".jpeg":
                            // When no matching JPEG codec is found, the original image rather than
                            // the resized one is written, in its own format.
                            var jpegEncoder = GetEncoder(ImageFormat.Jpeg);
                            if (jpegEncoder == null)
                            {
                                // 编码器不可用，保存原图
                                originalImage.Save(outputPath, originalImage.RawFormat);
                                return;
                            }

                            // 配置JPEG质量参数
                            var jpgEncoderParams = new EncoderParameters(1);
                            // Only the JPEG path uses the quality value.
                            jpgEncoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

                            // 保存压缩后的图片
                            resizedImage.Save(outputPath, jpegEncoder, jpgEncoderParams);
                            break;

                        case ".png":
                            var pngEncoder = GetEncoder(ImageFormat.Png);
                            if (pngEncoder == null)
                            {
                                originalImage.Save(outputPath, originalImage.RawFormat);
                                return;
                            }

                            // 保存PNG（压缩比自动优化）
                            resizedImage.Save(outputPath, pngEncoder, null);
                            break;

                        case ".ico":
                            // ICO格式不支持自定义质量参数
                            SaveAsIcon(resizedImage, outputPath);
                            break;
                        // Never reached, because each extension accepted by the check above has
                        // its own case.
                        default:
                           
                            break;
                    }
                }
            }
        }

        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Scans the installed codecs and returns the first whose FormatID equals the format's
            // Guid, or null when none does.
            var codecs = ImageCodecInfo.GetImageDecoders();
            foreach (var codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                    return codec;
            }
            return null;
        }

        private static void SaveAsIcon(Bitmap image, string path)
        {
            // ICO容器，内嵌PNG数据
            using (var ms = new MemoryStream())
            {
                // The icon's image data is the PNG encoding of the bitmap, written unchanged after
                // the headers.
                image.Save(ms, ImageFormat.Png);
                var png = ms.ToArray();
                using (var fs = new FileStream(path, FileMode.Create))
                using (var bw = new BinaryWriter(fs))
                {
                    // A 6-byte directory header: a reserved 0, type 1 for an icon, and an image
                    // count of 1.
                    bw.Write((short)0);
                    bw.Write((short)1);
                    bw.Write((short)1);
                    // The width and height fields are single bytes, so values of 256 or more are
                    // stored as 0; the height here is always 100.
                    bw.Write((byte)(image.Width >= 256 ? 0 : image.Width));
                    bw.Write((byte)(image.Height >= 256 ? 0 : image.Height));
                    bw.Write((byte)0);
                    bw.Write((byte)0);
                    // One colour plane and 32 bits per pixel, followed by the PNG byte length.
                    bw.Write((short)1);
                    bw.Write((short)32);
                    bw.Write(png.Length);
                    // Data offset: the 6-byte header plus one 16-byte directory entry puts the PNG
                    // at byte 22.
                    bw.Write(6 + 16);
                    bw.Write(png);
                }
            }
        }
    }
}
