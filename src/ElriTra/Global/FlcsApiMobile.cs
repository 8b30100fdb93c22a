/*
 * Data shapes for the mobile API's JSON, which DcbAppContext.ApiRequestAsync writes and reads by
 * property name. They cover version info, the login request and its token, and the venue list. A
 * venue's controls come as groups of sections, each with its presets and the selected one, and a
 * last shape carries the request that picks a preset.
 */
namespace ElriTra.Global.FlcsApiMobile
{
    public class VerionInfoResponse
    {
        public int AvailVersionMajorL { get; set; }
        public int AvailVersionMajorR { get; set; }
        public int AvailVersionMinorL { get; set; }
        public int AvailVersionMinorR { get; set; }
    }

    public class LoginRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class LoginResponse
    {
        public string Token { get; set; }
    }

    public class VenuesResponse
    {
        public List<Venue> Venues { get; set; }
    }

    public class Venue
    {
        public int VenueId { get; set; }
        public string OrganizationName { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// In meters; a venue counts as in range when the phone's distance to its coordinates is at
        /// most this.
        /// </summary>
        public double RangeMeters { get; set; }
    }

    public class VenueControlsResponse
    {
        public string VenueName { get; set; }
        public string Notice { get; set; }
        public List<ControlGroup> ControlGroups { get; set; }
    }

    public class ControlGroup
    {
        public List<ControlSection> ControlSections { get; set; }
    }

    public class ControlSection
    {
        public int SectionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Equals the PresetId of the current choice; a preset is marked selected by this match.
        /// </summary>
        public int SelectedPresetId { get; set; }
        public List<Preset> Presets { get; set; }
    }

    public class Preset
    {
        public int PresetId { get; set; }
        public string Caption { get; set; }
    }

    public class SetPresetRequest
    {
        public int SectionId { get; set; }
        public int PresetId { get; set; }
    }
}
