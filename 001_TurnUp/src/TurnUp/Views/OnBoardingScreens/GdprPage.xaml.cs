/*
 * Code-behind for a consent page that keeps its binding context as a GdprViewModel, enables the
 * button once a radio is checked, and sends two tap gestures to the view model's policy and terms
 * commands.
 */
using System;
using TurnUp.ViewModels.OnBoarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GdprPage : ContentPage
    {
        private GdprViewModel vm;
        public GdprPage()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // If the context is not a GdprViewModel, vm becomes null and both tap handlers do
            // nothing.
            vm = this.BindingContext as GdprViewModel;
        }

        private void locationMapRadio_CheckedChanged_1(object sender, CheckedChangedEventArgs e)
        {
            // Unchecking the radio leaves the button enabled.
            if (e.Value)
            {
                btn.IsEnabled = true;
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (vm != null)
                vm.PolicyCommand.Execute(null);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (vm != null)
                vm.TermsCommand.Execute(null);
        }
    }
}
