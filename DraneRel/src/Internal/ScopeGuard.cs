using System;

namespace DraneRel.Internal
{
    /// <summary>
    /// Runs an entry action when a scope starts and an exit action when it is disposed. Each action
    /// runs at most once per activation.
    /// </summary>
    public class ScopeGuard : IDisposable
    {
        private readonly Action onEntry;
        private readonly Action onDispose;

        /// <summary>
        /// With this constructor both actions are null, so Start and Dispose only switch IsActive.
        /// </summary>
        public ScopeGuard()
        {
        }

        public ScopeGuard(Action onEntry, Action onDispose)
        {
            this.onEntry = onEntry ?? throw new ArgumentNullException("onEntry");
            this.onDispose = onDispose ?? throw new ArgumentNullException("onDispose");
        }

        public bool IsActive { get; private set; }

        public ScopeGuard Start()
        {
            // Calling Start again while active does not repeat onEntry.
            if (IsActive)
            {
                return this;
            }

            IsActive = true;
            onEntry?.Invoke();

            return this;
        }

        public void Dispose()
        {
            var active = IsActive;
            // IsActive is cleared before onDispose runs, so a second Dispose does nothing. Start
            // can activate the guard again afterwards.
            IsActive = false;

            if (active)
            {
                onDispose?.Invoke();
            }
        }
    }
}
