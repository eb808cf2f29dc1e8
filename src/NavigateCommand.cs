/*
 * Defines the wizard's page models, each holding a Next and a Back command, and the command type
 * they use. NavigateCommand wraps an action, an optional enable test and a button label in Name.
 * Its CanExecuteChanged is tied to WPF's CommandManager.RequerySuggested, so buttons recheck
 * CanExecute whenever WPF requeries, not when the command itself changes.
 */
namespace DeltaRuneITAnstaller
{
    internal class PageViewModel
    {
        public NavigateCommand NextCommand, BackCommand;
    }

    internal class LandingPageViewModel : PageViewModel
    {
    }

    internal class OptionsViewModel : PageViewModel
    {
    }

    internal class ProgressViewModel : PageViewModel
    {
    }

    internal class DoneViewModel : PageViewModel
    {
    }

    internal class ErrorViewModel : PageViewModel
    {
    }

    internal class NavigateCommand : System.Windows.Input.ICommand
    {
        private readonly System.Action<object> execute;
        private readonly System.Func<object, bool> canExecute;

        public string Name { get; }

        public NavigateCommand(string name, System.Action<object> execute, System.Func<object, bool> canExecute = null)
        {
            Name = name;
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event System.EventHandler CanExecuteChanged
        {
            add => System.Windows.Input.CommandManager.RequerySuggested += value;
            remove => System.Windows.Input.CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// A missing test means always enabled.
        /// </summary>
        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);
    }
}
