/*
 * Edits the application's saved settings in a dialog: Init copies each setting into its text box
 * or check box, and Submit copies them back, saves them and closes. Enter or Return in a text box
 * triggers Submit, and Escape in a text box or the window triggers Cancel, which closes without
 * saving. Checking readFL disables the focal length box and unchecking enables it, the same rule
 * Init applies when the window opens.
 */
using FITSreaderWPF.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FITSreaderWPF
{
    /// <summary>
    /// Config.xaml の相互作用ロジック
    /// </summary>
    public partial class Config : Window
    {
        /// <summary>
        /// Refers to the shared default settings object, so assignments through it are visible to
        /// the rest of the application at once, before Save is called at the end of a successful
        /// submit.
        /// </summary>
        Properties.Settings set = Properties.Settings.Default;

        public Config()
        {
            InitializeComponent();
            // Init runs after InitializeComponent because it fills the controls that call creates.
            Init();
        }

        private void Init()
        {
            if (set.readFL)
                tbFocalLength.IsEnabled = false;
            else
                tbFocalLength.IsEnabled = true;

            tbBackgroundFilter.Text = set.BackgroundFilter;

            tbBzero.Text = set.bzero.ToString();
            tbBscale.Text = set.bscale.ToString();
            tbErRangeMult.Text = set.ErRangeMult.ToString();
            tbFocalLength.Text = set.FocalLength.ToString();
            tbENCcpr.Text = set.ENCcpr.ToString();
                    

            tbENCcpr2.Text = set.ENCcpr2.ToString();
            tbSidRate.Text = set.SidRate.ToString();
            tbSigma.Text = set.SigmaMult.ToString();
            tbstarFindRange.Text = set.starFindRange.ToString();
            tbRollerSize.Text = set.RollerSize.ToString();
            tbRollerSize2.Text = set.RollerSize2.ToString();

            //機能
            cbWEInv.IsChecked = set.WEInv;
            cbDiagEr.IsChecked = set.DiagEr;
            cbreadFL.IsChecked = set.readFL;
            
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // Raising the Click event runs the button's Click handlers, so the key acts as a
                // click on that button.
                bSubmit.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            }

            else if (e.Key == Key.Escape)
            {
                bCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();

        }

        /// <summary>
        /// The fields are converted one after another with the current culture's number format. A
        /// text that does not parse stops the save with a message and keeps the window open.
        /// </summary>
        private void bSubmit_Click(object sender, RoutedEventArgs e)
        {

            // This text is stored before the numbers are checked, so a failing number leaves it,
            // and any numbers converted before the failing one, changed in the in-memory settings
            // but unsaved.
            set.BackgroundFilter = tbBackgroundFilter.Text;

            try
            {
                set.bzero = Convert.ToDouble(tbBzero.Text);
                set.bscale = Convert.ToDouble(tbBscale.Text);
                set.ErRangeMult = Convert.ToDouble(tbErRangeMult.Text);
                set.FocalLength = Convert.ToDouble(tbFocalLength.Text);
                set.ENCcpr = Convert.ToDouble(tbENCcpr.Text);
                           

                set.ENCcpr2= Convert.ToDouble(tbENCcpr2.Text);
                set.SidRate = Convert.ToDouble(tbSidRate.Text);
                set.SigmaMult = Convert.ToDouble(tbSigma.Text);
                set.starFindRange= Convert.ToDouble(tbstarFindRange.Text);
                set.RollerSize= Convert.ToDouble(tbRollerSize.Text);
                set.RollerSize2 = Convert.ToDouble(tbRollerSize2.Text);
            }
            catch
            {
                MessageBox.Show("A number is wrong.");
                return;
            }

            //機能
            set.WEInv = (bool)cbWEInv.IsChecked;
            set.DiagEr = (bool)cbDiagEr.IsChecked;
            set.readFL = (bool)cbreadFL.IsChecked;

            // Save is reached only when every number parsed; Settings.Default is the same object
            // as set.
            Settings.Default.Save();
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                bCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void cbreadFL_Unchecked(object sender, RoutedEventArgs e)
        {
            tbFocalLength.IsEnabled = true;

        }

        private void cbreadFL_Checked(object sender, RoutedEventArgs e)
        {
            tbFocalLength.IsEnabled = false;

        }
    }
}
