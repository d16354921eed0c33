using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashBoardView : ContentView
    {
        /// <summary>
        /// Partial class; the compiled markup supplies the other half.
        /// </summary>
        public DashBoardView()
        {
            // Builds the markup-defined children; named elements are null before this.
            InitializeComponent();
        }
    }
}
