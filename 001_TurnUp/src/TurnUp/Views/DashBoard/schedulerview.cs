using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;

using TurnUp.Controls;
using TurnUp.Core;
using TurnUp.Core.Messages;
using TurnUp.Resources;
using TurnUp.ViewModels.DashBoard;
using TurnUp.ViewModels.Home;
using TurnUp.Core.Services;
using Progenda.Net.Api.TurnUp;

namespace TurnUp.Views.DashBoard
	{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SchedulerView : ContentView
		{
		/// <summary>
		/// Layout comes from the compiled markup; InitializeComponent must run before any named
		/// child element is touched, or those fields stay null.
		/// </summary>
		public SchedulerView()
			{
			InitializeComponent();

			}
		}
	}
