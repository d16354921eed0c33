using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Company {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CompanyDetailPage : ContentPage {
	}
}
