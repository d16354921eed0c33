/*
 * Xamarin.Forms page for notification preferences; its constructor only builds the layout declared
 * in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TurnUp.ViewModels.UserProfile;

namespace TurnUp.Views.DashBoard.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPreferencePage : ContentPage
    {
        NotificationPreferenceViewModel vm;
        public NotificationPreferencePage()
        {
            // Creates the controls declared in the page's XAML, which is compiled at build time.
            InitializeComponent();
        }
    }
}
