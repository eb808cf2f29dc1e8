using System.Windows.Controls;

namespace DeltaRuneITAnstaller
{
    /// <summary>
    /// Logica di interazione per DonePage.xaml
    /// </summary>
    public partial class DonePage : UserControl
    {
        public DonePage()
        {
            // Loads the XAML layout; named elements are null before this call.
            InitializeComponent();
        }
    }
}
