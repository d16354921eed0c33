// Stand-in for Rg.Plugins.Popup.Pages.PopupPage: a content page that PopupNavigation shows over the app's pages.
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>How the popup comes and goes (set in XAML).</summary>
        public ScaleAnimation Animation { get; set; }

        /// <summary>Whether a tap outside the popup's content closes it.</summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        /// <summary>The back button closes the popup instead of the page under it.</summary>
        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.RemovePage(this);
            return true;
        }
    }
}
