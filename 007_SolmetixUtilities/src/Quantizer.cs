using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Solmetix.Utilities
{
    /// <summary>
    /// Turns an image into an 8 bits per pixel indexed image: a subclass gives the palette and the
    /// palette index of each pixel.
    /// </summary>
    public abstract class Quantizer
    {
        /// <summary>
        /// One pixel of a 32 bits per pixel ARGB image, as it lies in memory: blue, green, red,
        /// alpha.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Color32
        {
            [FieldOffset(0)]
            public byte Blue;
            [FieldOffset(1)]
            public byte Green;
            [FieldOffset(2)]
            public byte Red;
            [FieldOffset(3)]
            public byte Alpha;
            /// <summary>
            /// The whole pixel as one value.
            /// </summary>
            [FieldOffset(0)]
            public int ARGB;
        }

        /// <summary>
        /// Every pixel is quantized in a single pass, so singlePass is the only mode there is.
        /// </summary>
        protected Quantizer(bool singlePass)
        {
        }

        /// <summary>
        /// Gives an 8 bits per pixel indexed copy of source, of the same size, whose palette comes
        /// from GetPalette and whose every pixel is the index that QuantizePixel gives.
        /// </summary>
        public Bitmap Quantize(Image source)
        {
            int width = source.Width;
            int height = source.Height;
            Rectangle bounds = new Rectangle(0, 0, width, height);

            using (Bitmap copy = new Bitmap(source))
            {
                Bitmap output = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
                output.Palette = GetPalette(output.Palette);

                BitmapData sourceData = copy.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                BitmapData outputData = output.LockBits(bounds, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
                try
                {
                    unsafe
                    {
                        for (int row = 0; row < height; row++)
                        {
                            Color32* pixel = (Color32*)((byte*)sourceData.Scan0 + row * sourceData.Stride);
                            byte* index = (byte*)outputData.Scan0 + row * outputData.Stride;
                            for (int column = 0; column < width; column++)
                            {
                                index[column] = QuantizePixel(pixel + column);
                            }
                        }
                    }
                }
                finally
                {
                    copy.UnlockBits(sourceData);
                    output.UnlockBits(outputData);
                }
                return output;
            }
        }

        /// <summary>
        /// The palette index for one pixel.
        /// </summary>
        protected abstract unsafe byte QuantizePixel(Color32* pixel);

        /// <summary>
        /// Fills in the palette of the quantized image.
        /// </summary>
        protected abstract ColorPalette GetPalette(ColorPalette palette);
    }
}
