// Stand-in for the Xamarin.CommunityToolkit library: AsyncCommand (a command that runs a task)
// and ObservableRangeCollection (here a plain observable collection).
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public class AsyncCommand : ICommand
    {
        readonly Func<Task> execute;

        public AsyncCommand(Func<Task> execute) => this.execute = execute;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter) => await execute();
    }

    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
    }
}
