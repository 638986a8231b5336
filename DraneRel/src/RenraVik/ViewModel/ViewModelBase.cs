using System.ComponentModel;

namespace DraneRel.RenraVik.ViewModel
{
    /// <summary>
    /// Base of the ribbon's view models: Notify tells the bindings that a property changed.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
