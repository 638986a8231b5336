/*
 * Fills the About page's license and version area from the host callback and hides buttons by
 * policy. The constructor sets an AboutPageViewModel as the DataContext and fills the page once.
 * It refills the page whenever the view model raises NotifyChanged for the Register item. All
 * license text comes from HomePageManager.Instance.Callback through AboutCommand and
 * GetSpecificString, so the page keeps its XAML defaults when no callback is set. Buttons are
 * hidden by walking a grid's visual tree and matching each ImageButton's CommandParameter to an
 * About value. F2 runs the register command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using HomePage.Util;
using HomePage.Control;
using HomePage.ViewModel;
using System.Windows.Input;
using HomePage.Properties;

namespace HomePage.View
{
    /// <summary>
    /// Interaction logic for AboutPageView.xaml
    /// </summary>
    public partial class AboutPageView : UserControl
    {
        // HIDE C4U for MSE 
        private bool _isMSESubscription64 = NativeMethods.IsMSESubscription64();

        public AboutPageView()
        {
            InitializeComponent();
            this.DataContext = new AboutPageViewModel();
            // Runs before the NotifyChanged subscription, so the first fill does not wait for the
            // view model.
            UpdateRegisterButtonState();
            (this.DataContext as AboutPageViewModel).NotifyChanged += new EventHandler<AboutPageEventArgs>(AboutPageViewModel_NotifyChanged);

            // C4U can be collapsed by both this line and the next; collapsing it twice changes
            // nothing more.
            if (_isMSESubscription64) HideButtons(QuavoTorAndOtherGrid, new About[] { About.C4U, About.HomePage, About.OrderInfo });
            //When the setting is enabled, hide the C4U button.
            if (RegistryOperation.GetIsNoUpdateChecking()) HideButtons(QuavoTorAndOtherGrid, new About[] { About.C4U });
        }

        private void AboutPageViewModel_NotifyChanged(object sender, AboutPageEventArgs e)
        {
            // Only the Register item changes license state, so other items do not trigger a
            // refill.
            if (e.AboutId == About.Register)
            {
                UpdateRegisterButtonState();
            }
        }

        private void UpdateRegisterButtonState()
        {
            if (HomePageManager.Instance.Callback != null)
            {
                // AboutCommand is used here as a yes/no query, once for the button text and once
                // for its visibility.
                RegisterButton.Content = (HomePageManager.Instance.Callback.AboutCommand(About.SupportUpdate) ? Properties.Resources.REGISTER_UPGRADE : Properties.Resources.REGISTER);
                RegisterButton.Visibility = (HomePageManager.Instance.Callback.AboutCommand(About.ShowRegister) ? Visibility.Visible : Visibility.Collapsed);
                var versionInfo = HomePageManager.Instance.Callback.GetSpecificString(SpecificString.VersionInfo);
                TextBolck_VersionInfo_1.Text = versionInfo;
                int licenseStatus = -1;                
                // LicenseStatus must be an integer string, or int.Parse throws. A value of 2 marks
                // the user as unregistered, and 0 and 1 select the Standard and Pro suite text
                // below.
                licenseStatus = int.Parse(HomePageManager.Instance.Callback.GetSpecificString(SpecificString.LicenseStatus));
                bool isUnregistered = (licenseStatus == 2);

                //Add the UNLICENSED_INFO description if the current trial user hit the trial period
                if (isUnregistered)
                {
                    TextBlock_Describe.Visibility = Visibility.Visible;
                    TextBlock_Describe.Text = Properties.Resources.UNLICENSED_INFO;
                }

                // Under the hide-registration policy on a multi-user host, the suite grid is
                // hidden, and the description stays only when it shows the unlicensed note.
                if (HomePageManager.Instance.Callback.IsMultiUser() && RegistryOperation.IsPolicyHideRegInfo())
                {
                    if (!isUnregistered)
                    {
                        TextBlock_Describe.Visibility = Visibility.Collapsed;
                    }
                    Grid_Suite.Visibility = Visibility.Collapsed;
                }
                else
                {
                    string registerName = HomePageManager.Instance.Callback.GetSpecificString(SpecificString.AuthName);
                    string registerCode = HomePageManager.Instance.Callback.GetSpecificString(SpecificString.AuthCode);
                    // Both sign-in values count as true only when they equal the string "1".
                    bool isSingInAccount = (HomePageManager.Instance.Callback.GetSpecificString(SpecificString.RocIsSignedIn) == "1");
                    bool isAssignedLicense = (HomePageManager.Instance.Callback.GetSpecificString(SpecificString.RocIsAuthorized) == "1");
                    Grid_Suite.Visibility = (isUnregistered ? Visibility.Collapsed : Visibility.Visible);
                    if (!isUnregistered)
                    {
                        // When signed in with an assigned license, the two callback lines replace
                        // the name-and-code text.
                        if (isSingInAccount && isAssignedLicense)
                        {
                            TextBlock_Describe.Text = HomePageManager.Instance.Callback.GetSpecificString(SpecificString.LicensedTo) + "\n" + HomePageManager.Instance.Callback.GetSpecificString(SpecificString.BelongsTo);
                        }
                        else
                        {
                            TextBlock_Describe.Text = Properties.Resources.LICENSED_INFO_1 + " " + registerName + "\n" + Properties.Resources.LICENSED_INFO_2 + " " + registerCode;
                        }

                        // The enterprise check takes priority over licenseStatus; a status other
                        // than 0 or 1 leaves the suite text as it was.
                        if (HomePageManager.Instance.IsEnterprise)
                        {
                            this.TextBlock_Suite.Text = "QuavoTor Enterprise Suite";
                        }
                        else if (licenseStatus == 0)
                        {
                            this.TextBlock_Suite.Text = "QuavoTor Standard Suite";
                        }
                        else if (licenseStatus == 1)
                        {
                            //The type is 1 if it is a Pro user.
                            this.TextBlock_Suite.Text = "QuavoTor Pro Suite";
                        }

                        this.TextBlock_name.Text = registerName;
                        this.TextBlock_renews.Text = HomePageManager.Instance.Callback.GetSpecificString(SpecificString.SubscriptionEndDate);
                    }
                }

                // Runs last so that this case overrides every visibility set above.
                if (_isMSESubscription64)
                {
                    TextBlock_Describe.Visibility = Visibility.Collapsed;
                    Grid_Suite.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void AboutPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A panel shorter than two item heights means the items fit on one row, so the divider
            // is shown. For example, with ItemHeight 40, a height of 40 shows it and 80 hides it;
            // Hidden still keeps the divider's layout space.
            if (AboutPageWrapPanel.ActualHeight < (AboutPageWrapPanel.ItemHeight * 2))
            {
                MiddleDividingRectangle.Visibility = Visibility.Visible;
            }
            else
            {
                MiddleDividingRectangle.Visibility = Visibility.Hidden;
            }
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                (this.DataContext as AboutPageViewModel).AboutCommand.Execute(About.Register);
                // Marking the key handled keeps F2 from reaching parent elements.
                e.Handled = true;
            }
        }

        private void HideButtons(Grid grid, About[] buttonsNeedHide)
        {
            // Recursion goes only into nested Grids, so ImageButtons inside other panel types are
            // not visited.
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(grid); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(grid, i);
                ImageButton imageButton = child as ImageButton;
                if (imageButton != null)
                {
                    // The cast assumes every ImageButton carries an About value as its
                    // CommandParameter.
                    var buttonAbout = (About)imageButton.CommandParameter;
                    foreach (var buttonNeedHide in buttonsNeedHide)
                    {
                        if (buttonAbout == buttonNeedHide) imageButton.Visibility = Visibility.Collapsed;
                    }
                }
                else if (child is Grid)
                {
                    HideButtons(child as Grid, buttonsNeedHide);
                }
            }
        }
    }
}
