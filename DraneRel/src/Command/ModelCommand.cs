using System;
using System.Windows.Input;

namespace DraneRel.Command
{
    /// <summary>
    /// The command the view models hand to the ribbon's controls: Execute runs the given action
    /// and CanExecute asks the given predicate. WPF re-queries
    /// CanExecute whenever its CommandManager suggests it.
    /// </summary>
    public class ModelCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public ModelCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
