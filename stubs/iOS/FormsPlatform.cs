// Stand-in for Xamarin.Forms.Platform.iOS: Forms.Init, FormsApplicationDelegate, [ExportRenderer] and the Frame renderer.
using System;
using CoreGraphics;
using DeviceStandIn;
using Foundation;
using UIKit;
using Xamarin.Forms.Platform.iOS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>Installs the device's headless Forms platform for iOS; exported renderers are made for the elements shown.</summary>
        public static void Init()
        {
            HeadlessPlatform.Init("iOS");
            Screen.RendererFactory = (element, rendererType) =>
            {
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType);
                renderer.SetElement((VisualElement)element);
                return renderer;
            };
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.iOS
{
    /// <summary>The app delegate that hosts the Forms application: started when launching finishes, asleep in the background.</summary>
    public class FormsApplicationDelegate : UIApplicationDelegate
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
        }

        public override bool FinishedLaunching(UIApplication uiApplication, NSDictionary launchOptions)
        {
            if (application == null) throw new InvalidOperationException("LoadApplication must be called before base.FinishedLaunching");
            application.SendStart();
            return true;
        }

        public override void DidEnterBackground(UIApplication uiApplication) => application?.SendSleep();
    }

    public class ElementChangedEventArgs<TElement>(TElement oldElement, TElement newElement) : EventArgs where TElement : Element
    {
        public TElement OldElement { get; } = oldElement;
        public TElement NewElement { get; } = newElement;
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    /// <summary>A renderer: a native view tied to its Forms element.</summary>
    public abstract class VisualElementRenderer<TElement> : UIView, IVisualElementRenderer where TElement : VisualElement
    {
        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    /// <summary>Frame: a layer with the frame's corner radius and, where it has a border colour, a one-point border.</summary>
    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            var frame = e.NewElement;
            Layer.CornerRadius = frame.CornerRadius < 0 ? 5 : frame.CornerRadius;
            var border = frame.BorderColor;
            Layer.BorderColor = border.IsDefault ? null : new CGColor(border.R, border.G, border.B, border.A);
            Layer.BorderWidth = border.IsDefault ? 0 : 1;
        }
    }
}
