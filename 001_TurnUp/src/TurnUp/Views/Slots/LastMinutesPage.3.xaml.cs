using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading;
using MoreLinq;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Syncfusion.XForms.Buttons;
using TurnUp.DataObjects;
using TurnUp.Helpers;
using TurnUp.Managers;
using TurnUp.Models;
using TurnUp.Services;
using TurnUp.Views.NavigationBars;
using TurnUp.Views.Style;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastMinutesPage : ContentPage
    {
        bool loadedEmployees;
        bool loadedRoles;
        List<Employee> _allEmployees;
        List<Role> _allRoles;
        Job _job;
        JobService _jobService;
        bool _initialCompanyEmployees = true;
        bool _initialRoles = true;

        public LastMinutesPage(Job job)
        {
            InitializeComponent();
            _allEmployees = new List<Employee>();
            _allRoles = new List<Role>();
            _job = job;
            _jobService = new JobService();

            // Subscribe to the topic only when the device is not already subscribed, which avoids
            // a repeat subscription each time the page is built.
            if (!CrossFirebasePushNotification.Current.Topics.Contains(Constants.lastMinutesTopic)) CrossFirebasePushNotification.Current.Subscribe(Constants.lastMinutesTopic);

            bottomNavigationBar?.Iniciate(Navigation);
            bottomNavigationBar?.ShowSelectedTabMarker(2);
        }

        protected async override void OnAppearing()
        {
            borderTop.HeightRequest = Utilities.StatusBarHeight();

            base.OnAppearing();
            await LoadInformation();

            // Detach before attaching so that repeated OnAppearing calls leave one handler on each
            // list. Two handlers would flip isChecked twice per tap, and the tap would appear to
            // do nothing.
            lsvLastMinutesCompanyEmployees.ItemTapped -= OnItemTappedEventCompanyEmployeess;
            lsvLastMinutesCompanyEmployees.ItemTapped += new EventHandler<ItemTappedEventArgs>(OnItemTappedEventCompanyEmployeess);
            lsvLastMinutesRoles.ItemTapped -= OnItemTappedEventRoles;
            lsvLastMinutesRoles.ItemTapped += new EventHandler<ItemTappedEventArgs>(OnItemTappedEventRoles);
        }

        #region Loading of information

        async Task LoadInformation()
        {
            Utilities.ShowActivityIndicator(LoadingJobDetail);

            // Data must finish loading before the labels and lists are filled, because the Load
            // methods read _allEmployees and _allRoles.
            await LoadData();

            LoadJobInformation();

            LoadCustomerInformation();

            LoadCompanyEmployees();

            LoadRoles();

            Utilities.CloseActivityIndicator(LoadingJobDetail);
        }

        async Task LoadData()
        {
            Task<List<Employee>> getEmployeesTask = LocalDataManager.getEmployeesAsync();
            Task<List<Role>> getRolesTask = LocalDataManager.getRolesAsync();

            await Task.WhenAll(getEmployeesTask, getRolesTask);

            // Employees are ordered by first name. An employee with a null User has a null key,
            // which the default string comparer places first.
            _allEmployees = getEmployeesTask.Result.OrderBy(k => k.User?.FirstName).ToList();
            _allRoles = getRolesTask.Result;
            // If the local store has no roles, they are fetched for this job from the service. A
            // non-empty local list is used as it stands.
            if (getRolesTask.Result.Count == 0)
            {
                _allRoles = await _jobService.GetRolesForJob(_job.Id);
            }
        }

        void LoadJobInformation()
        {
            if (_job == null) return;
            lblJob.Text = sharedItems.jobTitle(_job);
            lblJobShortDescription.Text = _job.ShortDescription;
        }

        void LoadCustomerInformation()
        {
            if (_job.Customer == null) return;
            lblCustomer.Text = _job.Customer.Name ?? "";
            sharedItems.PhoneNumberTap(_job.Customer.ContactPhone, lblCustomerPhone);
            if (uri.CreateAndCheckGoogleMapsUri(_job.Customer.Street, _job.Customer.Suburb, _job.Customer.State, _job.Customer.PostCode))
            {
                sharedItems.SetButtonBoredColor(btnShowMaps, true);
                btnShowMaps.Clicked -= btnShowGoogleMaps_Clicked;
                btnShowMaps.Clicked += btnShowGoogleMaps_Clicked;
            }
        }

        void LoadCompanyEmployees()
        {
            // This runs on the list already ordered by first name, and its result replaces
            // _allEmployees. Later taps therefore work on the re-sorted instance.
            _allEmployees = sharedItems.sortSelectedEmployess(_allEmployees);
            (lsvLastMinutesCompanyEmployees.BindingContext, lsvLastMinutesCompanyEmployees.ItemsSource) = (_allEmployees, _allEmployees);
        }

        void LoadRoles()
        {
            _allRoles = sharedItems.sortSelectedEmployess(_allRoles);
            (lsvLastMinutesRoles.BindingContext, lsvLastMinutesRoles.ItemsSource) = (_allRoles, _allRoles);
        }
        #endregion

        #region Item templates

        DataTemplate CreateCompanyEmployeeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBox = new SfCheckBox { StyleId = "companyEmployee_checkBox" };
                checkBox.SetBinding(SfCheckBox.IsCheckedProperty, "isChecked");
                // Each cell the template creates gets its own StateChanged subscription, all
                // routed through the shared handler.
                checkBox.StateChanged += SfCheckBox_StateChanged;
                checkBox.SetBinding(SfCheckBox.TextProperty, "name");
                checkBox.TextColor = (Color)FindResourceValue("BackgroundColor");

                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid.Children.Add(checkBox);

                var innerLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5
                };
                innerLayout.Children.Add(grid);

                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = innerLayout
                };

                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                itemLayout.Children.Add(frame);

                return itemLayout;
            });
        }

        object FindResourceValue(string key)
        {
            // Page resources win over application resources. If the key is in neither, the
            // application dictionary indexer throws.
            if (Resources != null && Resources.TryGetValue(key, out var value)) return value;
            return Application.Current.Resources[key];
        }

        #endregion

        void OnItemTappedEventCompanyEmployeess(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;
            if (!(e.Item is Employee eItem)) return;
            // Flip the model flag, then reassign the same list as source so the list view redraws
            // the checkbox state.
            eItem.isChecked = !eItem.isChecked;
            (lsvLastMinutesCompanyEmployees.BindingContext, lsvLastMinutesCompanyEmployees.ItemsSource) = (_allEmployees, _allEmployees);
        }

        void OnItemTappedEventRoles(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;
            if (!(e.Item is Role eItem)) return;
            eItem.isChecked = !eItem.isChecked;
            (lsvLastMinutesRoles.BindingContext, lsvLastMinutesRoles.ItemsSource) = (_allRoles, _allRoles);
        }

        async void SendNotifications(object sender, EventArgs e)
        {

            // At least one employee must be ticked. Roles may be left empty, in which case an
            // empty roleIds list is sent.
            if (_allEmployees.Where(i => i.isChecked).ToList().Count == 0)
            {
                await DisplayAlert("Error", "Please select a employee.", "Close");
                return;
            };
            Utilities.ShowActivityIndicator(LoadingJobDetail);
            // The checks are recomputed at send time, so any ticks since loading are included.
            var employeeIds = _allEmployees.Where(i => i.isChecked).Select(k => k.Id).ToList();
            var roleIds = _allRoles.Where(i => i.isChecked).Select(k => k.Id).ToList();

            _jobService.SendLastMinutesNotification(_job.Id, employeeIds, roleIds);
            Utilities.CloseActivityIndicator(LoadingJobDetail);
            // The confirmation is shown before popping, so the page closes only after the user
            // dismisses it.
            await DisplayAlert("Last Minutes", "Your requests were sent.", "Ok");
            await Navigation.PopAsync();
        }

        void SfCheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
            string viewName = ((SfCheckBox)sender).StyleId;
            if (viewName == "companyEmployee_checkBox")
            {
                // The first StateChanged from an employee checkbox is skipped once, on the
                // assumption that it comes from the initial IsChecked binding. After that, every
                // state change re-sorts and rebinds the whole employee list.
                if (_initialCompanyEmployees) _initialCompanyEmployees = false;
                else LoadCompanyEmployees();
            }
            else
            {
                // Any checkbox whose StyleId is not "companyEmployee_checkBox" is treated as a
                // role checkbox. Its first event is skipped once in the same way as for employees.
                if (_initialRoles) _initialRoles = false;
                else LoadRoles();
            }
        }
    }
}
