/*
 * Runs an action once the item container generator has finished creating containers. If they are
 * not ready yet, it subscribes to StatusChanged and checks again on each change.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DraneRel.Internal
{
    internal class ItemContainerGeneratorAction
    {
        public ItemContainerGeneratorAction(
            ItemContainerGenerator generator,
            Action action)
        {
            Generator = generator;
            Action = action;
        }

        public ItemContainerGenerator Generator { get; }

        public Action Action { get; }

        public bool IsWaitingForGenerator { get; private set; }

        public void QueueAction()
        {
            if (Generator.Status != GeneratorStatus.ContainersGenerated)
            {
                // The flag stops a second subscription if QueueAction is called again while still
                // waiting.
                if (IsWaitingForGenerator)
                {
                    return;
                }

                IsWaitingForGenerator = true;
                Generator.StatusChanged += HandleItemContainerGenerator_StatusChanged;
            }
            else
            {
                // If containers were already generated on the first call, removing the handler
                // does nothing and the action runs at once. A later call runs it again.
                IsWaitingForGenerator = false;
                Generator.StatusChanged -= HandleItemContainerGenerator_StatusChanged;
                Action.Invoke();
            }
        }

        private void HandleItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            QueueAction();
        }
    }
}
