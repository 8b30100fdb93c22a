/*
 * Shows one venue's controls and lets the user pick a preset for each section. A refresh GETs the
 * controls and a preset tap POSTs the choice; both go through ShowControls, which turns the answer
 * into screen objects whose tap commands call back into it. The bound properties raise change
 * notices, and DataRefreshed fires after each successful load. SelectedVenueId must be set first,
 * as it forms both request paths.
 */
using ElriTra.Global;
using ElriTra.Global.FlcsApiMobile;

namespace ElriTra.ViewModels
{
    public class ControlPageViewModel : BindableObject
    {
        string venueName;
        string notice;
        List<ScrControlGroup> controlGroups;
        bool busy;

        public string VenueName { get => venueName; set { venueName = value; OnPropertyChanged(); } }
        public string Notice { get => notice; set { notice = value; OnPropertyChanged(); } }
        public List<ScrControlGroup> ControlGroups { get => controlGroups; set { controlGroups = value; OnPropertyChanged(); } }
        public bool Busy { get => busy; set { busy = value; OnPropertyChanged(); } }

        public string SelectedVenueId { get; set; }

        public event EventHandler DataRefreshed;

        public Task OnRequestRefresh() => ShowControls($"/api/mobile/flcs/venues/{SelectedVenueId}/controls", null);

        /// <summary>
        /// The answer to the change is read as the venue's full controls, so the screen is rebuilt
        /// from it.
        /// </summary>
        Task SetPreset(int sectionId, int presetId) =>
            ShowControls($"/api/mobile/flcs/venues/{SelectedVenueId}/preset", new SetPresetRequest { SectionId = sectionId, PresetId = presetId });

        // Asks the cloud for the venue's controls (or posts a change that answers with them) and shows them.
        async Task ShowControls(string path, SetPresetRequest change)
        {
            Busy = true;
            try
            {
                var controls = await DcbAppContext.CurrentContext.ApiRequestAsync<VenueControlsResponse>(path, change);
                VenueName = controls.VenueName;
                Notice = controls.Notice;
                ControlGroups = controls.ControlGroups.Select(group => new ScrControlGroup
                {
                    ControlSections = group.ControlSections.Select(section =>
                    {
                        // Made before its presets so each preset can refer back to it for
                        // PresetDataTemplateSelector.
                        var scrSection = new ScrControlSection { Name = section.Name, Description = section.Description };
                        // Each Click captures its section's and preset's ids, so a tap posts that
                        // pair; IsSelected marks the preset whose id equals SelectedPresetId.
                        scrSection.Presets = section.Presets.Select(preset => new ScrPresetOption
                        {
                            Caption = preset.Caption,
                            IsSelected = preset.PresetId == section.SelectedPresetId,
                            Section = scrSection,
                            Click = new Command(async () => await SetPreset(section.SectionId, preset.PresetId))
                        }).ToList();
                        return scrSection;
                    }).ToList()
                }).ToList();
                DataRefreshed?.Invoke(this, EventArgs.Empty);
            }
            catch (HttpRequestException e) when (e.StatusCode == null)
            {
                // No status code means no answer came back at all, so the app opens the error page
                // instead of showing a notice.
                await Shell.Current.GoToAsync(nameof(ErrorPage));
            }
            catch (HttpRequestException e)
            {
                // StatusCode has a value here, because the filter above took the null case.
                Notice = $"The cloud refused the request ({(int)e.StatusCode})";
            }
            catch (Exception e)
            {
                // Anything else ends here, such as an answer without ControlGroups, for which
                // Select throws.
                Notice = $"Could not show the controls: {e.Message}";
            }
            Busy = false;
        }
    }

    public class ScrControlGroup
    {
        public List<ScrControlSection> ControlSections { get; set; }
    }

    public class ScrControlSection
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public List<ScrPresetOption> Presets { get; set; }

        // The presets stand side by side in one row: a caption of up to two lines with its margins.
        public int UIColumnCount => Presets.Count;
        public int RowHeight => 50;
    }

    public class ScrPresetOption
    {
        public string Caption { get; set; }
        public bool IsSelected { get; set; }
        public ScrControlSection Section { get; set; }
        public Command Click { get; set; }
    }

    // The first and last presets of a section get the templates with rounded outer corners.
    public class PresetDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FirstItemTemplate { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate LastItemTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var preset = (ScrPresetOption)item;
            var presets = preset.Section.Presets;
            // Compares references, as equality is not overridden; a lone preset passes this first
            // test and gets FirstItemTemplate. With [A, B, C], A gets FirstItemTemplate, C gets
            // LastItemTemplate and B gets ItemTemplate.
            if (presets[0] == preset)
            {
                return FirstItemTemplate;
            }
            return presets[presets.Count - 1] == preset ? LastItemTemplate : ItemTemplate;
        }
    }
}
