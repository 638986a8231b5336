using System.Windows.Input;

namespace DraneRelBase
{
    /// <summary>
    /// A gallery entry as the ribbon binds it: the text, the category heading, and the command with
    /// the parameter that runs it.
    /// </summary>
    public class GalleryCmdItem
    {
        public GalleryCmdItem(GalleryCmdDef command, string categoryLabel)
        {
            Label = command.label;
            CategoryLabel = categoryLabel;
        }

        public string Label { get; private set; }
        public string CategoryLabel { get; private set; }
        public ICommand Command { get; private set; }
        public object CommandParameter { get; private set; }

        public void SetCommand(ICommand command, object parameter)
        {
            Command = command;
            CommandParameter = parameter;
        }
    }
}
