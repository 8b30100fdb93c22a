/*
 * Checks start-up: the app opens on login, offers an update only for a newer version, and carries
 * on when the cloud is unreachable.
 */
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Xunit;

namespace ElriTra.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task StartOpensOnLoginAndOffersOnlyANewerVersion()
        {
            await using (await Harness.StartCloud("--OfferedVersion", "1.0.0.13"))
            {
                Harness.StartApp();
                Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
                await Harness.Until(() => StandInPhone.Alerts.Contains("Update"));
            }
            await using (await Harness.StartCloud("--OfferedVersion", "1.0.0.12"))
            {
                var app = Harness.StartApp();
                // The private CheckVersion is awaited directly, so the empty alert list is checked
                // after the check ends rather than racing it.
                await (Task)typeof(App).GetMethod("CheckVersion", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(app, [app.MainPage]);
                Assert.Empty(StandInPhone.Alerts);
            }
        }

        [Fact]
        public async Task StartGoesOnWhenTheCloudCannotBeReached()
        {
            // Starting then disposing a cloud leaves FLCS_API_ADDRESS pointing at a port nothing
            // listens on.
            await (await Harness.StartCloud()).DisposeAsync();
            var output = new StringWriter();
            Console.SetOut(output);
            Harness.StartApp();
            await Harness.Until(() => { lock (Console.Out) { return output.ToString().Contains("Error: could not fetch version information"); } });
            Assert.IsType<LoginPage>(Shell.Current.CurrentPage);
        }
    }
}
