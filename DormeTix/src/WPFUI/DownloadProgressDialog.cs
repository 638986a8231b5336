using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Strings = DormeTix.Properties.Resources;

namespace DormeTix.WPFUI
{
    /// <summary>
    /// Shows the package download and the install that follows. A background thread does the work
    /// through DownloadFile and SetMarquee, sets DownloadFail when it is done and closes the dialog;
    /// until then the user can't close it.
    /// </summary>
    internal class DownloadProgressDialog : Window
    {
        private readonly TextBlock _status;
        private readonly ProgressBar _progress;
        private bool _finished;
        private bool _downloadFail;
        private string _downloadError;

        public DownloadProgressDialog()
        {
            Title = Strings.QUAVOTOR_UPDATER_NAME;
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _status = new TextBlock { Text = Strings.DOWNLOADING_QUAVOTOR, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            _progress = new ProgressBar { Height = 16, Minimum = 0, Maximum = 100 };
            StackPanel panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(_status);
            panel.Children.Add(_progress);
            Content = panel;
            if (CommonUtil.QuavoTorHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = CommonUtil.QuavoTorHandle;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            Closing += (sender, e) => e.Cancel = !_finished;
        }

        // Called from the background thread; false when the download failed.
        public bool DownloadFile(string url, string filePath)
        {
            int shown = -1;
            _downloadError = HttpUtil.DownloadFile(url, filePath, percent =>
            {
                if (percent != shown)
                {
                    shown = percent;
                    Dispatcher.BeginInvoke(new Action(() => _progress.Value = percent));
                }
            });
            return string.IsNullOrEmpty(_downloadError);
        }

        // Called from the background thread when a step of unknown length starts.
        public void SetMarquee(string text)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                _status.Text = text;
                _progress.IsIndeterminate = true;
            }));
        }

        // Set on the dialog's thread when the work is done; a failed download is told to the user.
        public bool DownloadFail
        {
            get { return _downloadFail; }
            set
            {
                _downloadFail = value;
                _finished = true;
                if (value && !string.IsNullOrEmpty(_downloadError))
                {
                    CommonUtil.DisplayErrorMessage(new WindowInteropHelper(this).Handle, _downloadError);
                }
            }
        }
    }
}
