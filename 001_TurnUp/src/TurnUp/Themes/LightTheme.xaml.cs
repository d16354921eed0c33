/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time rather than
 * parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TurnUp.Themes
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            // Loads the XAML-defined entries into this dictionary; without this call it stays
            // empty.
            InitializeComponent();
        }
    }
}
