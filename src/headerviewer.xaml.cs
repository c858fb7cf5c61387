/*
 * Lists a header's keys and values as text for one image. The constructor keeps the header and the
 * file name. Window_Loaded sizes the window to its Owner, so an Owner must be set before the
 * window is shown, then builds one line per key and passes them all to Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FITSreaderWPF
{
    /// <summary>
    /// headerviewer.xaml の相互作用ロジック
    /// </summary>
    public partial class headerviewer : Window
    {
        private Header header;
        private string file;

        public headerviewer(Header header, string file)
        {
            InitializeComponent();

            this.header = header;
            // Everything up to and including the last backslash is dropped, leaving the file
            // name. A path with no backslash is kept whole, since LastIndexOf returns -1 and the
            // substring then starts at 0.
            this.file = file.Substring(file.LastIndexOf('\\') + 1);
        }

        private void Report(string text, double linespacing = 0.01)
        {
            Paragraph p = new Paragraph();
            p.LineHeight = p.FontSize * linespacing;
            p.Inlines.Add(text);

            rtbHV.Document.Blocks.Add(p);
            rtbHV.ScrollToEnd();
        }
        private void Report(string[] data, double linespacing = 0.01)
        {
            Paragraph p = new Paragraph();
            // With the default linespacing the line height is a hundredth of the font size, 0.12
            // for a font size of 12.
            p.LineHeight = p.FontSize * linespacing;
           
            foreach (var text in data)
            {
                // All strings go into one paragraph, so line breaks come only from the \r\n inside
                // them.
                p.Inlines.Add(text);
            }
            rtbHV.Document.Blocks.Add(p);
            rtbHV.ScrollToEnd();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Width = Owner.Width;
            this.Height = Owner.Height;
            
            rtbHV.Document.Blocks.Clear();
            int maxlength = 0;
            foreach (string key in header.Keys)
            {
                int kl = header.Values[key].ToString().Length;
                if (kl > maxlength) maxlength = kl;
            }
            List<string> hlist = new List<string>();
            hlist.Add(string.Format("Image: {0}\r\n", file));

            foreach (var key in header.Keys)
            {
                
                // The key is left-aligned in 10 characters and the value right-aligned in 8, and
                // longer ones are not cut; key NAXIS with value 2 gives NAXIS, five spaces, "= ",
                // seven spaces and 2.
                hlist.Add(string.Format("\r\n{0,-10}= {1,8}",key, header.Values[key]));
            }

            Report(hlist.ToArray());
        }


    }
}
