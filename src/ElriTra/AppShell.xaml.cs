/*
 * Sets up the navigation shell, registers ErrorPage as a route, and lets callers switch the
 * control tab on or off.
 */
namespace ElriTra
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            Routing.RegisterRoute(nameof(ErrorPage), typeof(ErrorPage));
        }

        public void EnableControlTab(bool enabled)
        {
            ControlTab.IsEnabled = enabled;
        }
    }
}
