// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation and Rg.Plugins.Popup.Popup.Init: the popup stack is the device screen's popups.
using System;
using System.Threading.Tasks;
using DeviceStandIn;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>Shows the page over the app's pages (topmost) and sends it Appearing.</summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current;
            Screen.Popups.Add(page);
            ((IPageController)page).SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>Takes the topmost popup off the screen and sends it Disappearing.</summary>
        public Task PopAsync(bool animate = true)
        {
            if (Screen.Popups.Count == 0)
                throw new InvalidOperationException("No popup page is shown.");
            RemovePage(Screen.Popups[Screen.Popups.Count - 1]);
            return Task.CompletedTask;
        }

        internal void RemovePage(Page page)
        {
            if (!Screen.Popups.Remove(page))
                return;
            ((IPageController)page).SendDisappearing();
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object activity)
        {
        }
    }
}
