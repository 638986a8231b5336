/*
 * A user control that only loads its markup and binds to a new NewPageViewModel.
 */
using HomePage.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for NewPageView.xaml
    /// </summary>
    public partial class NewPageView : UserControl
    {
        public NewPageView()
        {
            InitializeComponent();
            DataContext = new NewPageViewModel();
        }
    }
}
