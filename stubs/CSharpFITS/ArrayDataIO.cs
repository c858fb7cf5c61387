// Replaces the CSharpFITS library's nom.tam.util.ArrayDataIO, written from FITSreaderWPF's calls:
// the stream that Fits hands out and that Header and ImageData read from.
using System.IO;

namespace nom.tam.util
{
    public class ArrayDataIO
    {
        private Stream stream;

        public ArrayDataIO(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Fills the whole buffer; a file that ends first throws.
        /// </summary>
        internal void ReadFully(byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0)
                {
                    throw new EndOfStreamException("The FITS file ends before the data it announces.");
                }
                done += n;
            }
        }

        internal void Close()
        {
            stream.Dispose();
        }
    }
}
