/*
 * Builds the MAUI app with App as its application and registers every page and view model as
 * transient. Each resolution therefore creates a new instance, and a page's constructor receives a
 * fresh view model from the container.
 */
using ElriTra.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace ElriTra
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();

            // The pages that the shell creates, with their view models.
            builder.Services.AddTransient<LoginPage>();
            builder.Services.AddTransient<LoginPageViewModel>();
            builder.Services.AddTransient<ForgotPasswordPage>();
            builder.Services.AddTransient<ForgotPasswordPageViewModel>();
            builder.Services.AddTransient<HomePage>();
            builder.Services.AddTransient<HomePageViewModel>();
            builder.Services.AddTransient<ControlPage>();
            builder.Services.AddTransient<ControlPageViewModel>();

            return builder.Build();
        }
    }
}
