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
}
