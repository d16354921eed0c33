/*
 * Builds, in code, the footer view shown while more slots load: a transparent, full-width stack
 * layout holding a spinning activity indicator.
 */
using Xamarin.Forms;

namespace TurnUp.Views.Slots {
    
    
    public partial class VariableSlotsPage : global::Xamarin.Forms.ContentPage {

        private sealed class LoadMoreTemplate
        {
            public LoadMoreTemplate()
            {
            }
            /// <summary>
            /// Each call creates a new layout and indicator, so no view instance is shared between
            /// uses.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var indicator = new global::Xamarin.Forms.ActivityIndicator();
                var layout = new global::Xamarin.Forms.StackLayout();

                layout.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
                layout.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // The layout is shown only while the binding context's LoadMoreIsBusy is true; the
                // path is a string, so the compiler does not check it.
                layout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "LoadMoreIsBusy");
                layout.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                indicator.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                // The indicator always spins, and its parent layout's binding alone controls
                // whether it is seen.
                indicator.IsRunning = true;
                indicator.IsVisible = true;
                indicator.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                layout.Children.Add(indicator);
                return layout;
            }
        }


        private sealed partial class ItemTemplate
        {
            public ItemTemplate()
            {
            }
        }


    }
}
