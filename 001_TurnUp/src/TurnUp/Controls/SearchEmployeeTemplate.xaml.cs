/*
 * A resource dictionary whose entries come from its compiled XAML markup, with a tap handler that
 * checks a view-model field first.
 */
using System;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchEmployeeTemplate : ResourceDictionary
    {
        MainTabPageViewModel vm;
        public SearchEmployeeTemplate()
        {
            // Loads the resources from XAML compiled at build time, as the XamlCompilation
            // attribute requests.
            InitializeComponent();
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (vm != null)
            {                
            }
        }
    }
}
