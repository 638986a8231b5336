/*
 * Change notification for every page view model: subclasses call Notify with a property name, and
 * bound views refresh.
 */
using System.ComponentModel;

namespace HomePage.ViewModel
{
    class PageViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
