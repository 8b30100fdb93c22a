/*
 * Builds the shell at startup and starts a background check that alerts the user when the server
 * reports a newer version than the one built in.
 */
using ElriTra.Global;

namespace ElriTra
{
    public partial class App : Application
    {
        DcbAppContext AppContext { get; set;}

        private async Task CheckVersion(Page page)
        {
            FlcsApiMobile.VerionInfoResponse response = await AppContext.ApiRequestAsync<FlcsApiMobile.VerionInfoResponse>("/api/mobile/flcs/verinfo");
            const int APP_VERSION_8B = 0x00000100;
            const int APP_VERSION_16B = APP_VERSION_8B << 8;
            const int APP_VERSION_24B = APP_VERSION_16B << 8;
            // Packs four version bytes into one int, highest first: here 1,0,0,12 gives
            // 0x0100000C, matching how the server's four parts are combined below.
            const int APP_VERSION =
                12 + APP_VERSION_8B * 0 + APP_VERSION_16B * 0 + APP_VERSION_24B * 1;
            if ((response.AvailVersionMajorL << 24) + (response.AvailVersionMajorR << 16) + (response.AvailVersionMinorL << 8) + response.AvailVersionMinorR > APP_VERSION)
            {
                await page.DisplayAlert("Update", "There is a new version available, please update this app", "Got it");
            }
        }

        public App()
        {
            InitializeComponent();

            // Must be set before CheckVersion runs, since the version request goes through it.
            AppContext = DcbAppContext.CurrentContext;
            MainPage = new AppShell();
            try
            {
                // Not awaited; the continuation logs only when the check faults or is cancelled,
                // while the catch sees only exceptions thrown before the task is returned.
                CheckVersion(MainPage).ContinueWith(task => Console.WriteLine("Error: could not fetch version information"), TaskContinuationOptions.NotOnRanToCompletion);
            } catch (Exception)
            {
                Console.WriteLine("Error: could not fetch version information");
            }
        }
    }
}
