using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShiftTemplate : ResourceDictionary
    {
        public ShiftTemplate()
        {
            InitializeComponent();
            // InitializeComponent must run first, since it creates ItemTapped; the command and
            // parameter values are copied once here, at construction.
            ItemTapped.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = PageCommand,
                CommandParameter = PageCommandParam
            });
        }
    }
}
