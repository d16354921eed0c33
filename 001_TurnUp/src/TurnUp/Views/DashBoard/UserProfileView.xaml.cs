/*
 * Profile panel that sets its language label once from the app's current language and, when
 * tapped, asks the bound main-tab view model to take a photo.
 */
using System;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfileView : ContentView
    {
        MainTabPageViewModel vm;

        public UserProfileView()
        {
            InitializeComponent();

            // Overwrites the translated label text once at construction, and any language code
            // other than FR or NL (in either case) shows English.
            switch (App.CurrentLanguage.ToUpper())
            {
                case "FR":
                    labelSelectedLanguage.Text = Local.Local.French_Lang;
                    break;
                case "NL":
                    labelSelectedLanguage.Text = Local.Local.Dutch_Lang;
                    break;
                default:
                    labelSelectedLanguage.Text = Local.Local.English_Lang;
                    break;
            }
            
        }
        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The view model is read from BindingContext on each tap, so a context set after
            // construction is still used; if the context is not a MainTabPageViewModel, the tap
            // does nothing.
            vm = BindingContext as MainTabPageViewModel;

            if (vm != null)
            {
                await vm.TakePhoto();
            }
        }
    }
}
