// Stand-in for Syncfusion.SfNavigationDrawer.XForms: SfNavigationDrawer, main content with a drawer that opens over it.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    /// <summary>
    /// Shows ContentView; while IsOpen, DrawerContentView shows too, DrawerHeight tall, laid over
    /// the content at the Position edge. Both views sit inside the drawer, so both inherit the
    /// page's BindingContext. ToggleDrawer opens a closed drawer and closes an open one.
    /// </summary>
    public class SfNavigationDrawer : Xamarin.Forms.ContentView
    {
        public static readonly BindableProperty ContentViewProperty =
            BindableProperty.Create(nameof(ContentView), typeof(View), typeof(SfNavigationDrawer),
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).main.Content = (View)n);

        public static readonly BindableProperty DrawerContentViewProperty =
            BindableProperty.Create(nameof(DrawerContentView), typeof(View), typeof(SfNavigationDrawer),
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).drawer.Content = (View)n);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfNavigationDrawer), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).drawer.IsVisible = (bool)n);

        public static readonly BindableProperty DrawerHeightProperty =
            BindableProperty.Create(nameof(DrawerHeight), typeof(double), typeof(SfNavigationDrawer), 500d,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).Arrange());

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(SfNavigationDrawer), Position.Left,
                propertyChanged: (b, o, n) => ((SfNavigationDrawer)b).Arrange());

        readonly Xamarin.Forms.ContentView main = new Xamarin.Forms.ContentView();
        readonly Xamarin.Forms.ContentView drawer = new Xamarin.Forms.ContentView { IsVisible = false };

        public SfNavigationDrawer()
        {
            Content = new Grid { Children = { main, drawer } };
            Arrange();
        }

        /// <summary>The main content, always shown.</summary>
        public View ContentView
        {
            get => (View)GetValue(ContentViewProperty);
            set => SetValue(ContentViewProperty, value);
        }

        /// <summary>The drawer's content, shown while IsOpen.</summary>
        public View DrawerContentView
        {
            get => (View)GetValue(DrawerContentViewProperty);
            set => SetValue(DrawerContentViewProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public double DrawerHeight
        {
            get => (double)GetValue(DrawerHeightProperty);
            set => SetValue(DrawerHeightProperty, value);
        }

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public double DrawerHeaderHeight { get; set; }

        public double DrawerFooterHeight { get; set; }

        public bool EnableSwipeGesture { get; set; }

        public void ToggleDrawer() => IsOpen = !IsOpen;

        void Arrange()
        {
            bool bottom = Position == Position.Bottom;
            drawer.HeightRequest = bottom ? DrawerHeight : -1;
            drawer.VerticalOptions = bottom ? LayoutOptions.End : LayoutOptions.Fill;
            drawer.HorizontalOptions = bottom ? LayoutOptions.Fill : LayoutOptions.Start;
        }
    }

    /// <summary>The edge the drawer comes from (the app uses Bottom; Left is the default).</summary>
    public enum Position
    {
        Left,
        Bottom
    }
}
