using System.Timers;
using Progenda.CommandService.Commands.Models;
using Progenda.CommandService.Commands.Models.Common;
using Prism.AppModel;
using Prism.Common;
using Prism.Navigation;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfListView.XForms;
using TurnUp.Applications;
using TurnUp.Helpers;
using TurnUp.Methods;
using TurnUp.Resources;
using TurnUp.Services;
using TurnUp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastMinutesPage : ContentPage
    {
        /// <summary>
        /// Page for last-minute slots with a bottom filter drawer; its bindings resolve against
        /// whatever BindingContext is assigned after construction.
        /// </summary>
        public LastMinutesPage(){
            // Must run first: it builds the XAML tree and sets named fields such as
            // navigationDrawer and datePick, which stay null until then.
            InitializeComponent();
        }
    }
}
