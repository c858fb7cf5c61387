// Replaces the CSharpFITS library's nom.tam.fits.Header and HeaderCard, written from
// FITSreaderWPF's calls. A FITS header is a run of 2880-byte blocks of 80-character cards, ended
// by the END card.
using nom.tam.util;
using System.Collections.Generic;
using System.Text;

namespace nom.tam.fits
{
    public class Header
    {
        const int BlockSize = 2880;
        const int CardSize = 80;
        Dictionary<string, HeaderCard> cards = new Dictionary<string, HeaderCard>();

        /// <summary>
        /// Reads the primary header's blocks up to the one holding END, so the stream is left at
        /// the start of the data.
        /// </summary>
        public Header(ArrayDataIO o)
        {
            var block = new byte[BlockSize];
            bool end = false;
            while (!end)
            {
                o.ReadFully(block);
                string text = Encoding.ASCII.GetString(block);
                for (int i = 0; i < BlockSize && !end; i += CardSize)
                {
                    string card = text.Substring(i, CardSize);
                    string key = card.Substring(0, 8).TrimEnd();
                    if (key == "END")
                    {
                        end = true;
                    }
                    else if (!cards.ContainsKey(key))
                    {
                        cards.Add(key, new HeaderCard(card));
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the key is not in the header.
        /// </summary>
        public HeaderCard FindCard(string key)
        {
            HeaderCard card;
            cards.TryGetValue(key, out card);
            return card;
        }

        internal int GetInt(string key)
        {
            return int.Parse(FindCard(key).Value);
        }
    }

    public class HeaderCard
    {
        string value;

        /// <summary>
        /// A value follows "= " in columns 9 and 10. A quoted string keeps its text with '' read
        /// as one quote and trailing blanks dropped; any other value ends at the comment's '/'.
        /// </summary>
        internal HeaderCard(string card)
        {
            if (card.Substring(8, 2) != "= ")
            {
                return;
            }
            string rest = card.Substring(10).TrimStart();
            if (rest.StartsWith("'"))
            {
                var s = new StringBuilder();
                for (int i = 1; i < rest.Length; i++)
                {
                    if (rest[i] != '\'')
                    {
                        s.Append(rest[i]);
                    }
                    else if (i + 1 < rest.Length && rest[i + 1] == '\'')
                    {
                        s.Append('\'');
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
                value = s.ToString().TrimEnd();
            }
            else
            {
                int slash = rest.IndexOf('/');
                value = (slash < 0 ? rest : rest.Substring(0, slash)).Trim();
            }
        }

        public string Value
        {
            get { return value; }
        }
    }
}
