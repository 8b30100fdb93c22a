/*
 * Builds the about page and wires its button to open a website.
 */
namespace ElriTra;

public partial class AboutPage : ContentPage
{
	public AboutPage()
	{
		InitializeComponent();

        // Must follow InitializeComponent, which creates the button field.
        OpenBrasaToWebsiteButton.Command = new Command(async () =>
        {
            await Browser.OpenAsync("https://www.brasato.com/");
        });
    }
}
