/*
 * Typed form of DelegateCommand: the command parameter is cast to T before it reaches the action
 * or the predicate.
 */
using System;
using System.Windows.Input;

namespace MyCoffeeApp.ViewModels
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        {
        }
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        public bool CanExecute(object parameter)
        {
            // The cast throws InvalidCastException for a parameter of another type, and
            // NullReferenceException for null when T is a value type.
            return (_canExecute == null || _canExecute((T)parameter));
        }
        public void Execute(object parameter)
        {
            // Execute does not consult CanExecute; callers decide whether to check it first.
            _execute((T)parameter);
        }
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }
        public event EventHandler CanExecuteChanged;
    }
}
