// Stand-in for MAUI's app host (Microsoft.Maui.Hosting): the builder, its services and UseMauiApp.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui.Hosting
{
    public class MauiApp
    {
        MauiApp(IServiceProvider services)
        {
            Services = Current = services;
        }

        // The services that the Shell creates pages from, as MAUI's handlers hold them.
        internal static IServiceProvider Current { get; private set; }

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder()
        {
            StandInPhone.Install();
            return new MauiAppBuilder();
        }

        internal static MauiApp Build(IServiceCollection services) => new(services.BuildServiceProvider());
    }

    public class MauiAppBuilder
    {
        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiAppBuilder UseMauiApp<TApp>() where TApp : class, IApplication
        {
            Services.AddSingleton<IApplication, TApp>();
            return this;
        }

        public MauiApp Build() => MauiApp.Build(Services);
    }
}
