/*
 * Wraps an action and an optional predicate as an ICommand that ignores the command parameter.
 */
using System;
using System.Windows.Input;

namespace MyCoffeeApp.ViewModels
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        public DelegateCommand(Action execute)
            : this(execute, null)
        {
        }
        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        public bool CanExecute(object parameter)
        {
            // With no predicate the command can always execute.
            return (_canExecute == null || _canExecute());
        }
        public void Execute(object parameter)
        {
            _execute();
        }
        /// <summary>
        /// CanExecuteChanged is raised only when this is called, so bound controls re-check
        /// CanExecute only then.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
        public event EventHandler CanExecuteChanged;
    }
}
