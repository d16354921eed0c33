/*
 * Builds the scheduler's load-more footer: a transparent layout filling its space, with a centred
 * activity indicator, shown while the bound LoadMoreIsBusy value is true.
 */
using Xamarin.Forms;

namespace TurnUp.Views.DashBoard
{
    public partial class SchedulerView : ContentView 
	{
		private sealed class LoadMoreTemplate
		{
			internal object LoadDataTemplate ()
			{
				ActivityIndicator activityIndicator = new ActivityIndicator ();
				StackLayout stackLayout = new StackLayout ();
				stackLayout.SetValue (VisualElement.BackgroundColorProperty, Color.Transparent);
				stackLayout.SetValue (View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				// Only this binding, resolved against the inherited binding context, hides the
				// footer; the indicator itself is set to stay running and visible.
				stackLayout.SetBinding (VisualElement.IsVisibleProperty, "LoadMoreIsBusy");
				stackLayout.SetValue (View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
				activityIndicator.SetValue (View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
				activityIndicator.SetValue (ActivityIndicator.IsRunningProperty, true);
				activityIndicator.SetValue (VisualElement.IsVisibleProperty, true);
				activityIndicator.SetValue (View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				stackLayout.Children.Add (activityIndicator);
				return stackLayout;
			}
		}
	}
}
