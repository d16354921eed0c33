/*
 * A popup page that shows data from one of three view models, chosen by the constructor used. Each
 * button handler closes the topmost popup with animation. The submit handler then awaits
 * SetReservations on the main tab view model once the popup has closed.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using TurnUp.ViewModels.Category;
using TurnUp.ViewModels.Company;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;

namespace TurnUp.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatmentsPopUp : PopupPage
    {
        /// <summary>
        /// Only the constructor taking a given view model type sets the matching field, and the
        /// other two stay null.
        /// </summary>
        MainTabPageViewModel mainTabPageViewModel;
        CompanyDetailViewModel companyDetailViewModel;
        CategoryDetailViewModel categoryDetailViewModel;
        /// <summary>
        /// Leaves BindingContext unset and keeps the library's default for background taps.
        /// </summary>
        public TreatmentsPopUp()
        {
            InitializeComponent();
        }
        public TreatmentsPopUp(MainTabPageViewModel vm)
        {
            InitializeComponent();
            mainTabPageViewModel = vm;
            BindingContext = mainTabPageViewModel;
            // Taps outside the popup no longer dismiss it, so it closes through its buttons.
            CloseWhenBackgroundIsClicked = false;
        }
        public TreatmentsPopUp(CompanyDetailViewModel vm)
        {
            InitializeComponent();
            companyDetailViewModel = vm;
            BindingContext = companyDetailViewModel;
            CloseWhenBackgroundIsClicked = false;

        }
        public TreatmentsPopUp(CategoryDetailViewModel vm)
        {
            InitializeComponent();
            categoryDetailViewModel = vm;
            BindingContext = categoryDetailViewModel;
            CloseWhenBackgroundIsClicked = false;
        }

        private async void ImageButton_Clicked(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void SubmitBtn_Clicked(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // This runs only after the animated pop has finished, because the pop is awaited
            // first.
            await mainTabPageViewModel.SetReservations();
        }
    }
}
