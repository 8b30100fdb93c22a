/*
 * Tests how Home splits venues by the position set in MAUI_STANDIN_LOCATION, how selecting an
 * in-range venue opens its controls, and how an unreachable cloud leads to the error page. Each
 * test starts its cloud before HomeAtNordmark so the app reaches that cloud.
 */
using ElriTra.ViewModels;
using Microsoft.Maui.Controls;
using Xunit;

namespace ElriTra.Tests
{
    public class VenueTests
    {
        // Logs in with the phone beside the Nordmark mine and waits for Home's venues.
        static async Task<HomePageViewModel> HomeAtNordmark()
        {
            // The position is set before the app starts, as comma-separated latitude and
            // longitude.
            Environment.SetEnvironmentVariable("MAUI_STANDIN_LOCATION", "67.85,20.21");
            Harness.StartApp();
            var home = await Harness.LogIn();
            await Harness.Until(() => home.VenuesInRange != null);
            return home;
        }

        [Fact]
        public async Task HomeSplitsTheVenuesByLocation()
        {
            await using var cloud = await Harness.StartCloud();
            var home = await HomeAtNordmark();
            Assert.Equal("Nordmark Iron Mine", Assert.IsType<ScrVenue>(Assert.Single(home.VenuesInRange)).OrganizationName);
            var outside = Assert.IsType<ScrVenue>(Assert.Single(home.VenuesOutsideRange));
            Assert.Equal("Silverdal Copper Mine", outside.OrganizationName);
            // The distance is formatted with one decimal in the current culture, hence the
            // interpolated 92.0 rather than a fixed string.
            Assert.Equal($"{92.0:0.0} km", outside.DistanceText);

            // Moving far from both mines leaves nothing in range, so the in-range list holds one
            // placeholder and both venues move outside.
            Environment.SetEnvironmentVariable("MAUI_STANDIN_LOCATION", "59.33,18.07");
            home.OnRequestRefresh();
            await Harness.Until(() => !home.Busy);
            Assert.IsType<ScrPlaceHolder>(Assert.Single(home.VenuesInRange));
            Assert.Equal(2, home.VenuesOutsideRange.Count);

            // With no position at all the refresh sets Error instead of updating the lists.
            Environment.SetEnvironmentVariable("MAUI_STANDIN_LOCATION", null);
            home.OnRequestRefresh();
            await Harness.Until(() => home.Error != null);
        }

        [Fact]
        public async Task SelectingAVenueInRangeOpensItsControls()
        {
            await using var cloud = await Harness.StartCloud();
            var home = await HomeAtNordmark();
            ((ScrVenue)home.VenuesInRange[0]).ItemSelected.Execute(null);
            // Selecting the venue navigates to the control page with its id as the string "1" and
            // enables the control tab.
            Assert.Equal("1", Harness.Shown<ControlPageViewModel>().SelectedVenueId);
            Assert.True(Shell.Current.FindByName<Tab>("ControlTab").IsEnabled);
        }

        [Fact]
        public async Task UnreachableCloudShowsTheErrorPageAndTryAgainGoesBack()
        {
            // Not declared with await using, since the test disposes it midway to make the cloud
            // unreachable.
            var cloud = await Harness.StartCloud();
            var home = await HomeAtNordmark();
            await cloud.DisposeAsync();
            home.OnRequestRefresh();
            await Harness.Until(() => Shell.Current.CurrentPage is ErrorPage);

            // Back on Home, its refresh stops at the location, before the cloud.
            Environment.SetEnvironmentVariable("MAUI_STANDIN_LOCATION", null);
            // The checks right after the click expect Home shown and Error set without any wait.
            Shell.Current.CurrentPage.FindByName<Button>("TryAgainButton").SendClicked();
            Assert.NotNull(home.Error);
            Assert.IsType<HomePage>(Shell.Current.CurrentPage);
        }
    }
}
