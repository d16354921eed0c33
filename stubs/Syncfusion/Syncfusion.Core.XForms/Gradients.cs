// Stand-in for Syncfusion.Core.XForms: the gradient view and brush that Themes/LightTheme.xaml styles.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    /// <summary>A view painted with a gradient brush; the theme's styles set its BackgroundBrush.</summary>
    public class SfGradientView : View
    {
        public static readonly BindableProperty BackgroundBrushProperty =
            BindableProperty.Create(nameof(BackgroundBrush), typeof(SfLinearGradientBrush), typeof(SfGradientView));

        public SfLinearGradientBrush BackgroundBrush
        {
            get => (SfLinearGradientBrush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }
    }

    /// <summary>A linear gradient from StartPoint to EndPoint (0..1 of the view) through its stops.</summary>
    public class SfLinearGradientBrush
    {
        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; } = new Point(1, 1);

        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();
    }

    /// <summary>One colour of a gradient at Offset (0..1).</summary>
    public class SfGradientStop
    {
        public double Offset { get; set; }

        public Color Color { get; set; }
    }
}
