/*
 * Checks that the About page's website button, reached by Shell route after starting the cloud and
 * app, opens exactly one page at the expected address.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Xunit;

namespace ElriTra.Tests
{
    public class AboutTests
    {
        [Fact]
        public async Task LearnMoreOpensTheWebsite()
        {
            await using var cloud = await Harness.StartCloud();
            Harness.StartApp();
            await Shell.Current.GoToAsync("//BrasaToAbout");
            Shell.Current.CurrentPage.FindByName<Button>("OpenBrasaToWebsiteButton").SendClicked();
            Assert.Equal(new Uri("https://www.brasato.com/"), Assert.Single(StandInPhone.OpenedPages));
        }
    }
}
