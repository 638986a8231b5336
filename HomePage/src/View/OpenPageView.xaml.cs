/*
 * A user control that only loads its markup and binds to a new OpenPageViewModel.
 */
using HomePage.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for OpenPageView.xaml
    /// </summary>
    public partial class OpenPageView : UserControl
    {
        public OpenPageView()
        {
            InitializeComponent();
            DataContext = new OpenPageViewModel();
        }
    }
}
