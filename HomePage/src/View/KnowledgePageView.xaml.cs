using HomePage.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for KnowledgePageView.xaml
    /// </summary>
    public partial class KnowledgePageView : UserControl
    {
        public KnowledgePageView()
        {
            InitializeComponent();
            // All instances share the single KnowledgePageViewModel.
            DataContext = KnowledgePageViewModel.Instance;
        }

        /// <summary>
        /// Load event
        /// </summary>
        /// <param name="sender">event objet</param>
        /// <param name="e">event</param>
        private async void KnowledgePage_Loaded(object sender, EventArgs e)
        {
            // Loaded fires again whenever the control re-enters the tree, so the web view
            // initialization runs each time.
            await WebView2Service.InitWebView2Environment(KnowledgeWebView2, "https://www.vendor.example/en/learn/file-formats/zip/");
        }
    }
}
