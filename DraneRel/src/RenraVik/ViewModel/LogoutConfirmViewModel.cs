/*
 * Backs a logout confirmation view with two commands: one sets the view's dialog result to false,
 * the other sets it to true and then calls the ribbon callback's RocSignOut. The view and callback
 * come in through the constructor and are not null-checked.
 */
using System;
using DraneRel.Command;
using DraneRel.RenraVik.View;

namespace DraneRel.RenraVik.ViewModel
{
    public class LogoutConfirmViewModel
    {
        private LogoutConfirmView _logoutConfirmView;

        private IRibbonCallback _callback;
        public LogoutConfirmViewModel(LogoutConfirmView view, IRibbonCallback callback)
        {
            _logoutConfirmView = view;
            _callback = callback;
        }


        #region ContinueToUseCommand
        private ModelCommand _continueToUse;
        public ModelCommand ContinueToUseCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // instance; its can-execute check always returns true.
                return _continueToUse ??
                  (_continueToUse = new ModelCommand(
                  new Action<object>(ExecuteContinueToUseCommand),
                  new Func<object, bool>((p) => { return true; })));
            }
        }

        private void ExecuteContinueToUseCommand(object parameter)
        {
            _logoutConfirmView.DialogResult = false;
        }
        #endregion

        #region LogOut
        private ModelCommand _logOut;
        public ModelCommand LogOutCommand
        {
            get
            {
                // Built the same lazy way as ContinueToUseCommand.
                return _logOut ??
                  (_logOut = new ModelCommand(
                  new Action<object>(ExecuteLogOutCommand),
                  new Func<object, bool>((p) => { return true; })));
            }
        }

        private void ExecuteLogOutCommand(object parameter)
        {
            // Set before RocSignOut runs, so the result is already true if that call throws.
            _logoutConfirmView.DialogResult = true;
            _callback.RocSignOut();
        }
        #endregion
    }
}
