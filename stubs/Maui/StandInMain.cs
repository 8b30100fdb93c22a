// Stand-in for the platform's start (Android's MainApplication): compiled into the app by MauiStandIn.targets.
namespace ElriTra
{
    static class StandInMain
    {
        static void Main() => StandInPhone.Run(MauiProgram.CreateMauiApp());
    }
}
