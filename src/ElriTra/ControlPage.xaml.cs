/*
 * Binds the page to an injected view model, re-measures layout when it reports refreshed data, and
 * passes the VenueId query value into it to start a refresh.
 */
using ElriTra.ViewModels;

namespace ElriTra;

[QueryProperty(nameof(VenueId), nameof(VenueId))]
public partial class ControlPage : ContentPage
{
	public ControlPage(ControlPageViewModel vm)
	{
		InitializeComponent();
		BindingContext = vm;

		vm.DataRefreshed += (sender, args) =>
		{
			InvalidateMeasure();
		};
    }

	protected override void OnAppearing()
	{
		base.OnAppearing();
	}

	public string VenueId
	{
		// The venue is set before the refresh request so that the refresh sees the new value.
		set
		{
			(BindingContext as ControlPageViewModel).SelectedVenueId = value;
			(BindingContext as ControlPageViewModel).OnRequestRefresh();
		}
	}
}
