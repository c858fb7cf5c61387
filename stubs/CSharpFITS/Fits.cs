// Replaces the CSharpFITS library's nom.tam.fits.Fits, written from FITSreaderWPF's calls.
using nom.tam.util;
using System.IO;

namespace nom.tam.fits
{
    public class Fits
    {
        private ArrayDataIO stream;

        public Fits(string path)
        {
            stream = new ArrayDataIO(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        /// <summary>
        /// The file's stream, at its start until Header reads from it.
        /// </summary>
        public ArrayDataIO Stream
        {
            get { return stream; }
        }

        public void Close()
        {
            stream.Close();
        }
    }
}
