/*
 * Exercises login, forgotten password and log off, driving view models and Shell navigation
 * directly. Each test starts a cloud host before the app, since StartCloud points FLCS_API_ADDRESS
 * at that host. The login test briefly swaps in a plain page host to check the failure text, then
 * points the variable back at the cloud for a successful login.
 */
using System.Net;
using ElriTra.Global;
using ElriTra.Global.FlcsApiMobile;
using ElriTra.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Xunit;

namespace ElriTra.Tests
{
    public class AccountTests
    {
        [Fact]
        public async Task LoginNeedsBothFieldsAndTheRightPassword()
        {
            await using var cloud = await Harness.StartCloud();
            Harness.StartApp();
            var login = Harness.Shown<LoginPageViewModel>();
            login.Username = "operator";
            // With no password the command is expected to set Error without ever going busy, so no
            // request is made.
            login.LoginCommand.Execute(null);
            Assert.NotNull(login.Error);
            Assert.False(login.Busy);

            login.Password = "wrong";
            login.LoginCommand.Execute(null);
            // With both fields filled the command goes busy at once; the wrong password is refused
            // and the login page stays shown.
            Assert.True(login.Busy);
            await Harness.Until(() => !login.Busy);
            Assert.NotNull(login.Error);
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);

            // While this host is up, requests get a text page rather than JSON, so the login fails
            // with the connection message.
            await using (await Harness.StartPlainPage())
            {
                login.LoginCommand.Execute(null);
                await Harness.Until(() => !login.Busy);
                Assert.StartsWith("Could not log in", login.Error);
            }
            // Disposing the plain page host left the variable pointing at a closed port, so it is
            // set back to the cloud first.
            Environment.SetEnvironmentVariable("FLCS_API_ADDRESS", cloud.Urls.First());
            await Harness.LogIn();
        }

        [Fact]
        public async Task ForgotPasswordOpensThePortalAndGoesBack()
        {
            await using var cloud = await Harness.StartCloud();
            Harness.StartApp();
            Harness.Shown<LoginPageViewModel>().ForgotPasswordCommand.Execute(null);
            var forgot = Harness.Shown<ForgotPasswordPageViewModel>();
            forgot.ForgotPasswordCommand.Execute(null);
            // The portal address is the cloud's base address with the path
            // /Account/ForgotPassword.
            Assert.Equal(new Uri(new Uri(cloud.Urls.First()), "/Account/ForgotPassword"), Assert.Single(StandInPhone.OpenedPages));
            forgot.NavigateBackToLogin.Execute(null);
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
        }

        [Fact]
        public async Task LogOffForgetsTheLoginAndDisablesControl()
        {
            await using var cloud = await Harness.StartCloud();
            Harness.StartApp();
            var home = await Harness.LogIn();
            ((AppShell)Shell.Current).EnableControlTab(true);
            // Signing out must both return to login and disable the control tab enabled just
            // above.
            home.AccountSignout.Execute(null);
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
            Assert.False(Shell.Current.FindByName<Tab>("ControlTab").IsEnabled);
            // After sign-out the shared context must no longer hold a login the cloud accepts, so
            // a venues request fails with 401.
            var refused = await Assert.ThrowsAsync<HttpRequestException>(() =>
                DcbAppContext.CurrentContext.ApiRequestAsync<VenuesResponse>("/api/mobile/flcs/venues"));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        }
    }
}
