using System.Windows;

namespace FITSreaderWPF
{
    public partial class App : Application
    {
    }
}
