/*
 * Commands for the forgot-password screen: one opens the reset page in the browser, resolved
 * against ApiAddress's host, and the other switches the shell back to the login route.
 */
using ElriTra.Global;

namespace ElriTra.ViewModels
{
    public class ForgotPasswordPageViewModel
    {
        // The portal's reset page, on the cloud service's host.
        public Command ForgotPasswordCommand { get; } = new Command(async () =>
            await Browser.OpenAsync(new Uri(new Uri(DcbAppContext.CurrentContext.ApiAddress), "/Account/ForgotPassword")));

        public Command NavigateBackToLogin { get; } = new Command(async () => await Shell.Current.GoToAsync("//BrasaToLogin"));
    }
}
