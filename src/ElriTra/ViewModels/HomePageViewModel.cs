/*
 * Sorts the account's venues into two lists: those whose range covers the phone's location, and
 * the rest. A refresh reads the location, then the venue list, and replaces both lists only after
 * building them. An empty list gets a placeholder item, which the two template selectors render
 * with their placeholder template. Selecting a venue enables the control tab and navigates to it;
 * signing out clears the shared token and disables that tab.
 */
using ElriTra.Global;
using ElriTra.Global.FlcsApiMobile;

namespace ElriTra.ViewModels
{
    public class HomePageViewModel : BindableObject
    {
        string error;
        bool busy;
        List<object> venuesInRange;
        List<object> venuesOutsideRange;

        public string Error { get => error; set { error = value; OnPropertyChanged(); } }
        public bool Busy { get => busy; set { busy = value; OnPropertyChanged(); } }
        /// <summary>
        /// List&lt;object&gt; because a list holds either ScrVenue items or a single
        /// ScrPlaceHolder.
        /// </summary>
        public List<object> VenuesInRange { get => venuesInRange; set { venuesInRange = value; OnPropertyChanged(); } }
        public List<object> VenuesOutsideRange { get => venuesOutsideRange; set { venuesOutsideRange = value; OnPropertyChanged(); } }

        public Command AccountSignout { get; } = new Command(async () =>
        {
            // Clearing the shared token means later requests go out without an Authorization
            // header.
            DcbAppContext.CurrentContext.Token = null;
            ((AppShell)Shell.Current).EnableControlTab(false);
            await Shell.Current.GoToAsync("//BrasaToLogin");
        });

        // Splits the account's venues by the phone's location: within a venue's range it can be selected.
        public async void OnRequestRefresh()
        {
            Busy = true;
            Error = null;
            try
            {
                // Read before the venue request, so a location failure, such as location services
                // being off, skips the API call and ends in the general catch.
                var location = await Geolocation.GetLocationAsync();
                var response = await DcbAppContext.CurrentContext.ApiRequestAsync<VenuesResponse>("/api/mobile/flcs/venues");
                var inRange = new List<object>();
                var outsideRange = new List<object>();
                foreach (var venue in response.Venues)
                {
                    // Example: a venue 0.8 km away with RangeMeters 500 gives 800 m, which is
                    // above 500, so it goes to the outside list; DistanceText reads 0.8 km,
                    // formatted with the current culture.
                    double kilometers = Location.CalculateDistance(location, new Location(venue.Latitude, venue.Longitude), DistanceUnits.Kilometers);
                    var item = new ScrVenue
                    {
                        OrganizationName = venue.OrganizationName,
                        DistanceText = $"{kilometers:0.0} km",
                        ItemSelected = new Command(async () =>
                        {
                            ((AppShell)Shell.Current).EnableControlTab(true);
                            // The venue id goes to the control route as its VenueId query value.
                            await Shell.Current.GoToAsync($"//BrasaToControl?VenueId={venue.VenueId}");
                        })
                    };
                    (kilometers * 1000 <= venue.RangeMeters ? inRange : outsideRange).Add(item);
                }
                // Keeps each list non-empty so the view always shows a row for it.
                if (inRange.Count == 0)
                {
                    inRange.Add(new ScrPlaceHolder { PlaceHolderText = "No venue in range of your location" });
                }
                if (outsideRange.Count == 0)
                {
                    outsideRange.Add(new ScrPlaceHolder { PlaceHolderText = "No other venues" });
                }
                VenuesInRange = inRange;
                VenuesOutsideRange = outsideRange;
            }
            catch (HttpRequestException e) when (e.StatusCode == null)
            {
                // An exception without a status means the cloud was unreachable, which leads to
                // the error page.
                await Shell.Current.GoToAsync(nameof(ErrorPage));
            }
            catch (Exception e)
            {
                Error = $"Could not list the venues: {e.Message}";
            }
            Busy = false;
        }
    }

    public class ScrVenue
    {
        public string OrganizationName { get; set; }
        public string DistanceText { get; set; }
        public Command ItemSelected { get; set; }
    }

    public class ScrPlaceHolder
    {
        public string PlaceHolderText { get; set; }
    }

    public class InRangeVenueDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PlaceHolderTemplate { get; set; }
        public DataTemplate InRangeVenueTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            item is ScrPlaceHolder ? PlaceHolderTemplate : InRangeVenueTemplate;
    }

    public class OutRangeVenueDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PlaceHolderTemplate { get; set; }
        public DataTemplate OutRangeVenueTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            item is ScrPlaceHolder ? PlaceHolderTemplate : OutRangeVenueTemplate;
    }
}
