/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time; constructing it
 * loads the resources declared in that markup.
 */
namespace TurnUp.Views.Style
{
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GlobalStyle : global::Xamarin.Forms.ResourceDictionary
    {
        public GlobalStyle()
        {
            this.InitializeComponent();
        }
    }
}
