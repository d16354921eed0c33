using TurnUp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashBoardView : ContentView
    {
        /// <summary>
        /// Layout is XAML-compiled, so markup errors surface at build time.
        /// </summary>
        public DashBoardView() 
        {
            // Must run first; the XAML-defined child views are null until it does.
            InitializeComponent();
        }
    }
}
