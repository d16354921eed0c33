/*
 * Code-behind for an onboarding page that moves focus from the phone entry to the first-name and
 * then last-name entries as each is completed, and keeps the phone text to values that parse as a
 * 64-bit integer without a leading zero.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileNumberPage : ContentPage
    {
        public MobileNumberPage()
        {
            // Must run first, since it creates the named entries used below.
            InitializeComponent();

            phone_number.Completed += (object sender, EventArgs e) =>
            {
                fname.Focus();
            };

            fname.Completed += (object sender, EventArgs e) =>
            {
                lname.Focus();
            };
        }

        private void SfCheckBox_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
        }

        private void phone_number_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                // Text that fails to parse (a letter, or more digits than Int64 holds) reverts to
                // the previous text, so "12a" goes back to "12".
                if (!Int64.TryParse(e.NewTextValue, out _))
                {
                    phone_number.Text = e.OldTextValue;
                }
                else if (phone_number.Text[0] == '0')
                {
                    // "05" becomes "5"; setting Text fires this handler again with the new value.
                    phone_number.Text = phone_number.Text.Remove(0, 1);
                }
            }
        }
    }
}
