// Stand-in for the phone under MAUI Essentials: its browser prints and records the pages it opens; its
// location is a fix set from outside like an emulator's (MAUI_STANDIN_LOCATION="lat,lon"), and with none
// set it fails as a phone with location off does; the alerts that pages show are recorded here.
using System.Collections.Concurrent;
using System.Globalization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public class StandInPhone : IBrowser, IGeolocation
    {
        public static readonly ConcurrentQueue<string> Alerts = new();
        public static readonly ConcurrentQueue<Uri> OpenedPages = new();

        internal static void Install()
        {
            StandInPhone phone = new();
            Browser.SetDefault(phone);
            Geolocation.SetDefault(phone);
        }

        // The platform's start: creates the App, which shows its first page, and runs until Enter.
        public static void Run(MauiApp app)
        {
            app.Services.GetRequiredService<IApplication>();
            Console.WriteLine("Press Enter to quit");
            Console.ReadLine();
        }

        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"Browser: {uri}");
            OpenedPages.Enqueue(uri);
            return Task.FromResult(true);
        }

        public bool IsEnabled => Environment.GetEnvironmentVariable("MAUI_STANDIN_LOCATION") != null;

        public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            if (!IsEnabled)
            {
                throw new FeatureNotEnabledException("Location services are turned off.");
            }
            double[] fix = Environment.GetEnvironmentVariable("MAUI_STANDIN_LOCATION").Split(',')
                .Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToArray();
            return Task.FromResult(new Location(fix[0], fix[1]));
        }

        public Task<Location> GetLastKnownLocationAsync() => GetLocationAsync(null, CancellationToken.None);

        public bool IsListeningForeground => false;
        public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged;
        public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed;

        /// <summary>
        /// Throws here; MAUI starts location updates and raises LocationChanged.
        /// </summary>
        public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request) =>
            throw new NotSupportedException();

        public void StopListeningForeground() => throw new NotSupportedException();
    }
}
