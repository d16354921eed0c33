// Stand-in for Xamarin.CommunityToolkit.Extensions' DisplayToastAsync: the toast is shown on the device screen.
using System.Threading.Tasks;
using DeviceStandIn;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class ToastExtensions
    {
        /// <summary>Shows the message as a toast under the page; the toast goes by itself, so nothing waits for it.</summary>
        public static Task DisplayToastAsync(this Page page, string message, int durationMilliseconds = 3000)
        {
            Screen.Note("toast: " + message);
            return Task.CompletedTask;
        }
    }
}
