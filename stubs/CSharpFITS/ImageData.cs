// Replaces the CSharpFITS library's nom.tam.fits.ImageData, written from FITSreaderWPF's calls.
// It reads the 16-bit two-dimensional images that the program measures.
using nom.tam.util;
using System;

namespace nom.tam.fits
{
    public class ImageData
    {
        int width, height;
        short[][] rows;

        /// <summary>
        /// Takes the image's shape from the header; only BITPIX 16 with two axes is read.
        /// </summary>
        public ImageData(Header header)
        {
            if (header.GetInt("BITPIX") != 16 || header.GetInt("NAXIS") != 2)
            {
                throw new NotSupportedException("Only two-dimensional 16-bit FITS images are read.");
            }
            width = header.GetInt("NAXIS1");
            height = header.GetInt("NAXIS2");
        }

        /// <summary>
        /// Reads NAXIS2 rows of NAXIS1 big-endian values; row y is DataArray[y].
        /// </summary>
        public void Read(ArrayDataIO o)
        {
            var bytes = new byte[width * 2];
            rows = new short[height][];
            for (int y = 0; y < height; y++)
            {
                o.ReadFully(bytes);
                rows[y] = new short[width];
                for (int x = 0; x < width; x++)
                {
                    rows[y][x] = (short)((bytes[2 * x] << 8) | bytes[2 * x + 1]);
                }
            }
        }

        public object DataArray
        {
            get { return rows; }
        }

        /// <summary>
        /// The data's size in bytes.
        /// </summary>
        public long Size
        {
            get { return 2L * width * height; }
        }
    }
}
