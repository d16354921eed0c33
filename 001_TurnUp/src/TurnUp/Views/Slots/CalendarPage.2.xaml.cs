using TurnUp;
using TurnUp.Dependencies;
using TurnUp.Objects;
using TurnUp.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
    }
}
