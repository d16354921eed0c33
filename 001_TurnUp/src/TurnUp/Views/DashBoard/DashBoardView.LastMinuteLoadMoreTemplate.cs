/*
 * Builds the load-more footer template for the last-minute list: a transparent, stretched stack
 * layout holding a spinner, with its visibility bound to DashBoardlastMinuteLoadMore on the
 * binding context.
 */
using Xamarin.Forms;



namespace TurnUp.Views.DashBoard
{
    public partial class DashBoardView : ContentView
    {
        #region templates
        private static DataTemplate CreateLastMinuteLoadMoreTemplate()
        {
            // The factory runs each time content is created, so every footer gets its own layout
            // and indicator.
            return new DataTemplate(() =>
            {
                var loadMoreLayout = new StackLayout
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                loadMoreLayout.SetBinding(VisualElement.IsVisibleProperty, "DashBoardlastMinuteLoadMore");

                // IsRunning is fixed rather than bound, so visibility alone decides whether the
                // spinner is seen.
                var busyIndicator = new ActivityIndicator
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsRunning = true,
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                loadMoreLayout.Children.Add(busyIndicator);

                return loadMoreLayout;
            });
        }
        #endregion
    }
}
