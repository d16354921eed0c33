/*
 * Keeps the OTPentry field numeric by undoing, through its previous text, any edit whose new text
 * fails int parsing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtpPage : ContentPage
    {
        public OtpPage()
        {
            InitializeComponent();
        }

        void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text skips the check, so clearing the field is allowed.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                int result;
                // TryParse still accepts a leading sign such as "-5" but rejects digit strings
                // beyond int range, such as eleven nines.
                if (!int.TryParse(e.NewTextValue, out result))
                    OTPentry.Text = e.OldTextValue;
            }
        }
    }
}
