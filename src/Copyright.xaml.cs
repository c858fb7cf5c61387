/*
 * Shows three text panels filled from string-list settings, with each entry on its own line, and
 * can close itself after a delay. Window_Loaded advances a progress bar in 50 ms steps and closes
 * at the end unless CancelAutoclose, a mouse handler, has set the cancel flag. Both run on the UI
 * thread, because the await resumes on the dispatcher's context.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Threading.Tasks;

namespace FITSreaderWPF
{
    /// <summary>
    /// Copyright.xaml の相互作用ロジック
    /// </summary>
    public partial class Copyright : Window
    {
        private int timeout = 0;
        bool cancel;

        public Copyright(int timeout = 0)
        {
            InitializeComponent();

            rtbCopyright.Document.Blocks.Clear();
            rtbCSFITS.Document.Blocks.Clear();
            rtbAuthor.Document.Blocks.Clear();

            Paragraph p = new Paragraph();

            foreach (var line in Properties.Settings.Default.copyright) p.Inlines.Add(line + "\r\n");

            rtbCopyright.Document.Blocks.Add(p);

            Paragraph p1 = new Paragraph();

            foreach (var line in Properties.Settings.Default.csfitslicence) p1.Inlines.Add(line + "\r\n");

            rtbCSFITS.Document.Blocks.Add(p1);


            Paragraph p2 = new Paragraph();

            foreach (var line in Properties.Settings.Default.author) p2.Inlines.Add(line + "\r\n");

            rtbAuthor.Document.Blocks.Add(p2);

            this.timeout = timeout;
            cancel = false;

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (timeout > 0)
            {
                pbTimeout.Visibility = Visibility.Visible;
                pbTimeout.Maximum = timeout;

                // With a timeout of 3000 the loop runs 60 times and the bar shows 0 to 2950; with
                // 120 it runs for i = 0, 50 and 100.
                for (int i = 0; i < timeout; i += 50)
                {
                    if (cancel) break;
                    pbTimeout.Value = i;
                    await Task.Delay(50);

                }
                // Once cancelled, the window stays open until Escape or another close.
                if (!cancel) Close();
            }
        }

        private void CancelAutoclose(object sender, MouseButtonEventArgs e)
        {
            cancel = true; 
            pbTimeout.Visibility = Visibility.Hidden;
        }
    }
}
