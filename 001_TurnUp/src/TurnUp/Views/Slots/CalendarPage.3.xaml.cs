using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MoreLinq;
using Progenda.Net.Api.Dtos;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.XForms.TabView;
using TurnUp.Helpers;
using TurnUp.Models;
using TurnUp.Services;
using TurnUp.Views.Popups;
using TurnUp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ViewExt = TurnUp.Helpers.ViewExt;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        /// <summary>
        /// Computed once when the type is first used, so the nine-month window does not move
        /// forward while the app stays running across a month change.
        /// </summary>
        private static readonly DateTime MaxDate = DateTime.Now.FirstDayOfMonth().AddMonths(+9);
        /// <summary>
        /// Three months back from the first day of the current month; for example, in a May run
        /// this is the first of February.
        /// </summary>
        private static readonly DateTime MinDate = DateTime.Now.FirstDayOfMonth().AddMonths(-3);
        
        /// <summary>
        /// Tints calendar cells by whether they belong to the displayed month; any other value
        /// stays transparent.
        /// </summary>
        public class CurrentMonthToColorConverter : BaseConverterOneWay<ConfirmationsDateType, Color>
        {
            public override Color DefaultConvertReturnValue { get; set; } = Color.Transparent;

            public override Color ConvertFrom(ConfirmationsDateType value)
            {
                return value switch
                {
                    ConfirmationsDateType.CurrentMonth => rgba(239, 239, 239),
                    ConfirmationsDateType.OtherMonths => rgba(247, 247, 247),
                    _ => Color.Transparent,
                };

                static Color rgba(int r, int g, int b) => Color.FromRgb(r, g, b);
            }
        }

        #region Load More template

        /// <summary>
        /// Each call builds a fresh template, so every load-more cell gets its own layout instead
        /// of sharing one instance.
        /// </summary>
        private Func<DataTemplate> LoadMoreDataTemplate => () => 
            new DataTemplate(
                () =>
                {
                    var stackLayout = new StackLayout
                    {
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };
                    // The busy indicator is shown only while the view model reports
                    // LoadMoreIsBusy; the spinner itself always runs.
                    stackLayout.SetBinding(IsVisibleProperty, nameof(MainViewModel.LoadMoreIsBusy));
                    stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                    var activityIndicator = new ActivityIndicator
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        IsRunning = true,
                        IsVisible=true,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    stackLayout.Children.Add(activityIndicator);
                    return stackLayout;
                });
        #endregion
        
        private bool isOpenPage;
 
        public CalendarPage(ConfirmationStatus confirmationStatus = ConfirmationStatus.Available)
        {
            InitializeComponent();

            HapticFeedbackOldMode = false;

            SetStatus(confirmationStatus);
        }

        private void SetStatus(ConfirmationStatus confirmationStatus)
        {
            Status = confirmationStatus;

            // Available and Requested both allow multi-selection and show the tabs; every other
            // status is read-only with the tabs hidden.
            switch (Status)
            {
                case ConfirmationStatus.Available:
                   
                case ConfirmationStatus.Requested:
                    SelectionType = SelectionType.Multiple;
                    ShowTabStatus = true;
                    break;

                default: //ConfirmationStatus.Confirmed:
                    SelectionType = SelectionType.None;
                    ShowTabStatus = false;
                    break;
            }
        }

        private void CalendarPage_OnAppearingDisappearing(object sender, EventArgs e)
        {
            Appearing();
            // The selected tab index is cast straight to ConfirmationStatus, so tab order must
            // match the enum order.
            SwitchTab((ConfirmationStatus)TabStatus.SelectedIndex);
        }

        private void TabConfirmations_OnSelectionChanging(object sender, SelectionChangingEventArgs args)
        {
            // Selection is cleared before the switch so dates picked under one status never carry
            // over to another.
            ViewModel.ClearSelection();
            
            SwitchTab((ConfirmationStatus)args.Index);
        }

        private async void SwitchTab(ConfirmationStatus confirmationStatus)
        {
            // Re-selecting the current status does nothing, so no reload happens.
            if (Status != confirmationStatus)
            {
                SetStatus(confirmationStatus);
                
                // The flag passed here is true only when no day popup is open.
                await disappearAppearing(Popup == null);
            }
        }

        private async void CalendarPage_OnPopRequested(object sender, Syncfusion.SfCalendar.XForms.PopRequestedEventArgs e)
        {
            // Tabs are hidden while a day popup is up and shown again in CalendarPage_OnPopClosed.
            ShowTabStatus = false;
            
            var popup = sender as SfCalendarPopUpView;
            
            var calendarStatus = new CalendarDayPopup(Status)
            {
                DayDate = popup.CellDate, 
            };

            calendarStatus.VerticalPopupStackingOption = VerticalPopupStackingOption.RenderBottom;
            
            Popup = calendarStatus;

            // Cancelling the calendar's own popup lets this page show CalendarDayPopup instead.
            e.Cancel = true;
            
            switch (Status)
            {
                case ConfirmationStatus.Available:
                    
                    // A tap toggles the date: tapping a selected date removes it, tapping any
                    // other date adds it, and the popup closes right away.
                    if (ViewModel.ConfirmationsSelected.Any(i => i == popup.CellDate))
                    {
                        ViewModel.ConfirmationsSelected.Remove(popup.CellDate);
                    }
                    else
                    {
                        ViewModel.ConfirmationsSelected.Add(popup.CellDate);
                    }
                    
                    calendarStatus.Close();
                    break;

                case ConfirmationStatus.Requested:
                    
                    // Tapping a date already marked for cancelling moves it back to Selected and
                    // closes the popup; otherwise the date is marked for cancelling and the popup
                    // stays open.
                    if (ViewModel.ConfirmationsCanceling.Any(i => i == popup.CellDate))
                    {
                        ViewModel.ConfirmationsCanceling.Remove(popup.CellDate);
                    
                        ViewModel.ConfirmationsSelected.Add(popup.CellDate);
                        
                        calendarStatus.Close();
                    }
                    else
                    {
                        ViewModel.ConfirmationsCanceling.Add(popup.CellDate);
                    }
                        
                    break;
                
                default:
                    // For other statuses the popup stays open even when a leave is requested.
                    calendarStatus.CloseOnLeaveRequested = false;
                    break;
            }
        }

        private async void CalendarPage_OnPopClosed(object sender, EventArgs e)
        {
            ShowTabStatus = true;

            Popup = null;

            // Yielding first lets the popup's close finish before the month layout is invalidated.
            await Task.Yield();

            calendar.InvalidateMonthLayout();
        }

        private async void CalendarPage_OnRetry(object sender, EventArgs e)
        {
            var buttonReload = sender as BaseButtonWithState;
            
            buttonReload.IsLoading = true;

            // The button stays in its loading state until the reload finishes.
            await Task.WhenAll(ViewModel.Load());

            buttonReload.IsLoading = false;
        }
    }
}
