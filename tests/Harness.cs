/*
 * Provides the steps shared by the UI tests: starting hosts, starting the app, reading the shown
 * view model, polling and logging in. Each host start points FLCS_API_ADDRESS at itself, so the
 * last host started is the one the app talks to. Parallel runs are off because that variable,
 * Shell.Current and StandInPhone's lists are process-wide.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElriTra.Tests
{
    // Drives the app as MauiProgram joins it, against stubs/FlcsCloud on a loopback port.
    static class Harness
    {
        public static async Task<WebApplication> StartCloud(params string[] args)
        {
            // Port 0 lets the system pick a free port; extra arguments such as --OfferedVersion
            // follow the URL setting.
            WebApplication cloud = FlcsCloud.Build(["--urls", "http://127.0.0.1:0", .. args]);
            await cloud.StartAsync();
            Environment.SetEnvironmentVariable("FLCS_API_ADDRESS", cloud.Urls.First());
            return cloud;
        }

        // A host that answers every request with a plain page instead of the cloud's JSON.
        public static async Task<WebApplication> StartPlainPage()
        {
            WebApplication page = WebApplication.Create(["--urls", "http://127.0.0.1:0"]);
            page.MapFallback(() => "Down for maintenance");
            await page.StartAsync();
            Environment.SetEnvironmentVariable("FLCS_API_ADDRESS", page.Urls.First());
            return page;
        }

        public static App StartApp()
        {
            // Clearing these lists lets Assert.Single and Assert.Empty see only this test's pages
            // and alerts.
            StandInPhone.Alerts.Clear();
            StandInPhone.OpenedPages.Clear();
            return (App)MauiProgram.CreateMauiApp().Services.GetRequiredService<IApplication>();
        }

        /// <summary>
        /// Fails the test unless the current page's BindingContext is exactly of type T.
        /// </summary>
        public static T Shown<T>() => Assert.IsType<T>(Shell.Current.CurrentPage.BindingContext);

        public static async Task Until(Func<bool> condition)
        {
            // Polls every 20 ms up to 250 times, about five seconds, then asserts once more so a
            // timeout fails the test.
            for (int i = 0; i < 250 && !condition(); i++)
            {
                await Task.Delay(20);
            }
            Assert.True(condition());
        }

        public static async Task<ViewModels.HomePageViewModel> LogIn()
        {
            var login = Shown<ViewModels.LoginPageViewModel>();
            login.Username = "operator";
            login.Password = "brasato";
            login.LoginCommand.Execute(null);
            await Until(() => Shell.Current.CurrentPage is HomePage);
            return Shown<ViewModels.HomePageViewModel>();
        }
    }
}
