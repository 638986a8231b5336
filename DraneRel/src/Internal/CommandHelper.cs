/*
 * Checks and runs any ICommand, passing the command target only to routed commands, because a
 * plain ICommand has no target parameter.
 */
using System.Windows;
using System.Windows.Input;

namespace DraneRel.Internal
{
    public static class CommandHelper
    {
        public static bool CanExecute(
            ICommand command,
            object commandParameter,
            IInputElement commandTarget)
        {
            // A null command can never run, so this gives false rather than throwing.
            if (command == null)
            {
                return false;
            }

            if (command is RoutedCommand routedCommand)
            {
                // Routed commands search for a handler starting at commandTarget; with a null
                // target the routed command picks its own starting element.
                return routedCommand.CanExecute(commandParameter, commandTarget);
            }

            return command.CanExecute(commandParameter);
        }

        public static void Execute(
            ICommand command,
            object commandParameter,
            IInputElement commandTarget)
        {
            if (command == null)
            {
                return;
            }

            // Execute always checks CanExecute first, in the same routed or plain way, so a
            // disabled command is skipped quietly. A null command is ignored.
            if (command is RoutedCommand routedCommand)
            {
                if (routedCommand.CanExecute(commandParameter, commandTarget))
                {
                    routedCommand.Execute(commandParameter, commandTarget);
                }
            }
            else
            {
                if (command.CanExecute(commandParameter))
                {
                    command.Execute(commandParameter);
                }
            }
        }
    }
}
