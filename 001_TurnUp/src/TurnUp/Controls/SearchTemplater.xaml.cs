/*
 * Code-behind for a XAML resource dictionary compiled at build time, whose two tap handlers each
 * test a main-tab view model field for null.
 */
using System;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchTemplater: ResourceDictionary
    {
        MainTabPageViewModel viewModel;
        public SearchTemplater()
        {
            // Loads the compiled XAML so the dictionary's resources exist before anything reads
            // them.
            InitializeComponent();
           
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only a non-null view model passes this check.
            if (viewModel != null)
            {
            }
        }
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (viewModel != null)
            {
            }
        }
    }
}
