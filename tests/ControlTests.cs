/*
 * Covers the venue control page: loading venue 1's groups, switching a preset and reading the
 * stored choice back from the cloud, then the notice shown once requests reach a plain page host.
 * A second test checks the preset template selector and the boolean-to-colour converter on their
 * own, without starting the app.
 */
using System.Globalization;
using ElriTra.Global;
using ElriTra.Global.FlcsApiMobile;
using ElriTra.Utilities;
using ElriTra.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Xunit;

namespace ElriTra.Tests
{
    public class ControlTests
    {
        [Fact]
        public async Task ControlShowsTheVenueAndSwitchesAPreset()
        {
            await using var cloud = await Harness.StartCloud();
            Harness.StartApp();
            await Harness.LogIn();
            // The venue id goes in as a query parameter, and the groups arrive asynchronously,
            // hence the wait for ControlGroups.
            await Shell.Current.GoToAsync("//BrasaToControl?VenueId=1");
            var control = Harness.Shown<ControlPageViewModel>();
            await Harness.Until(() => control.ControlGroups != null);
            Assert.Equal("Nordmark Iron Mine", control.VenueName);
            var drift = control.ControlGroups[0].ControlSections[0];
            // The first section of the first group is expected to offer three presets with the
            // middle one selected and a column count of 3.
            Assert.Equal(["Off", "Dim", "Full"], drift.Presets.Select(preset => preset.Caption));
            Assert.Equal("Dim", Assert.Single(drift.Presets, preset => preset.IsSelected).Caption);
            Assert.Equal(3, drift.UIColumnCount);

            drift.Presets[2].Click.Execute(null);
            // The wait reads through control.ControlGroups again rather than drift, so it still
            // sees the result if the groups are reloaded after the click.
            await Harness.Until(() => control.ControlGroups[0].ControlSections[0].Presets[2].IsSelected);
            Assert.Single(control.ControlGroups[0].ControlSections[0].Presets, preset => preset.IsSelected);
            // Reading the controls back shows the choice was stored: the third preset, clicked
            // above, has id 3.
            var stored = await DcbAppContext.CurrentContext.ApiRequestAsync<VenueControlsResponse>("/api/mobile/flcs/venues/1/controls");
            Assert.Equal(3, stored.ControlGroups[0].ControlSections[0].SelectedPresetId);

            // From here requests go to the plain page host, so the next click fails and Busy
            // clears with the notice set.
            await using var page = await Harness.StartPlainPage();
            control.ControlGroups[0].ControlSections[0].Presets[0].Click.Execute(null);
            await Harness.Until(() => !control.Busy);
            Assert.StartsWith("Could not show the controls", control.Notice);
        }

        [Fact]
        public void PresetsPickTheirTemplateByPlaceAndColourBySelection()
        {
            DataTemplate first = new(), middle = new(), last = new();
            var selector = new PresetDataTemplateSelector { FirstItemTemplate = first, ItemTemplate = middle, LastItemTemplate = last };
            var section = new ScrControlSection();
            // The selector is expected to choose by each preset's place in its section's list:
            // first, middle, then last template.
            section.Presets = [new() { Section = section }, new() { Section = section }, new() { Section = section }];
            Assert.Equal([first, middle, last], section.Presets.Select(preset => selector.SelectTemplate(preset, null)));

            // True maps to TrueColor and false to FalseColor, whatever culture is passed.
            var converter = new BooleanToColorConverter { TrueColor = Colors.Blue, FalseColor = Colors.Gray };
            Assert.Equal(Colors.Blue, converter.Convert(true, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Colors.Gray, converter.Convert(false, typeof(Color), null, CultureInfo.InvariantCulture));
        }
    }
}
