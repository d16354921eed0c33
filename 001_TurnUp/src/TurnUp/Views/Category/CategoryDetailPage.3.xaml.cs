using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Category
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryDetailPage : ContentPage
    {
    }
}
