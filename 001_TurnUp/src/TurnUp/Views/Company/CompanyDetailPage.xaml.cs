/*
 * Shows a company's details and handles taps on them: opening its address in the device's map app,
 * dialling its phone number, adding or removing it as a favourite, and choosing a treatment. The
 * page keeps the view model taken from its binding context. The favourite and treatment handlers
 * call into that view model, so the binding context must already be a CompanyDetailViewModel when
 * they run. The location and phone handlers read text from named controls on the page and catch
 * their own failures.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using TurnUp.ViewModels;
using static TurnUp.Models.CompanyModel.CompaniesWithDetails;
using TurnUp.Helpers;
using TurnUp.ViewModels.Company;

namespace TurnUp.Views.Company
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class CompanyDetailPage : ContentPage
    {
        private CompanyDetailViewModel ViewModel;
        public CompanyDetailPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The `as` cast leaves ViewModel null when the context is any other type, and the
            // handlers that use it would then throw.
            ViewModel = this.BindingContext as CompanyDetailViewModel;
        }

        private async void Location_Tapped(object sender, EventArgs e)
        {
            try
            {
                Geocoder geoCoder = new Geocoder();
                // The address text shown on the page is sent to geocoding, which may return
                // several approximate matches.
                IEnumerable<Position> approximateLocations = await geoCoder.GetPositionsForAddressAsync(CompanyLocation.Text);
                // With no geocoding match, First throws, so no map opens at latitude 0, longitude 0
                // and the failure is tracked below.
                Position position = approximateLocations.First();
                // The map pin is labelled with the same address text that was geocoded.
                MapLaunchOptions options = new MapLaunchOptions { Name = CompanyLocation.Text };

                await Xamarin.Essentials.Map.OpenAsync(position.Latitude, position.Longitude, options);
            }
            catch (Exception ex)
            {
                // Any geocoding or map-launch error is reported to App Center, and nothing is
                // shown to the user.
                Crashes.TrackError(ex);
            }
        }

        private void OnPhoneTap(object sender, EventArgs e)
        {
            try
            {
                PhoneDialer.Open(CompanyPhoneNo.Text);
            }
            catch (ArgumentNullException anEx)
            {
                // Number was null or white space
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to make call please enter a number");
            }

        }

        // Event handler for favourite icon tap
        private void CreateFavouriteCompany(object sender, EventArgs e)
        {
            var companyId = ViewModel.CompanyModel.id;
            // An id of 0 is read as no company loaded, so no favourite is created.
            if (companyId != 0)
            {
                // The task is started but not awaited, so the handler returns before the request
                // completes.
                ViewModel.CreateFavouriteCompany(ViewModel.CompanyModel.id).GetAwaiter();
            }
        }

        // Event handler for favourite icon tap
        private void RemoveFavouriteCompany(object sender, EventArgs e)
        {
            var favouriteCompanyId = ViewModel.FavouriteCompanyId;
            if (favouriteCompanyId != null)
            {
                ViewModel.RemoveFavouriteCompany(ViewModel.FavouriteCompanyId).GetAwaiter();
            }
        }

        private void Treatment_Tapped(object sender, EventArgs e)
        {
            // The tapped view's binding context is the treatment item in the list.
            UserTreatment selectedTreatment = (sender as BindableObject).BindingContext as UserTreatment;
            if (selectedTreatment != null)
            {
                // The booking provider takes precedence over the treatment type. For example, a
                // grouped treatment at a Calendly company goes to slot lookup, not group detail.
                if (ViewModel.CompanyModel.isCalendlyCompany)
                {
                    ViewModel.GetSlotsByEventType(selectedTreatment.treatmentId, ViewModel.CompanyModel.id).GetAwaiter();

                }
                else if (ViewModel.CompanyModel.isProgendaCompany)
                {
                    // A treatmentId that is not an integer throws FormatException here.
                    ViewModel.NavigateToCalendarPage(int.Parse(selectedTreatment.treatmentId), ViewModel.CompanyModel.id).GetAwaiter();
                }

                else if (selectedTreatment.isGrouped)
                {
                    // Disabled grouped treatments are ignored and do not fall through to the
                    // variable branch.
                    if (selectedTreatment.isEnable)
                    {
                        ViewModel.GetGroupTreatmentDetail(selectedTreatment.treatmentId, ViewModel.CompanyModel.id).GetAwaiter();
                    }
                }
                else
                {

                    ViewModel.GetVariableTreatmentDetail(selectedTreatment.treatmentId, ViewModel.CompanyModel.id).GetAwaiter();

                }
            }
        }
    }
}
