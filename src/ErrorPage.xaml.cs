using System.Windows.Controls;

namespace DeltaRuneITAnstaller
{
    /// <summary>
    /// Logica di interazione per ErrorPage.xaml
    /// </summary>
    public partial class ErrorPage : UserControl
    {
        public ErrorPage()
        {
            // Builds the visual tree from ErrorPage.xaml; run it before touching any element.
            InitializeComponent();
        }
    }
}
