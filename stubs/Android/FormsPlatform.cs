// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity, [ExportRenderer] and the renderer base classes.
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using DeviceStandIn;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>Installs the device's headless Forms platform for Android; renderers are made with this activity as their context.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            HeadlessPlatform.Init("Android");
            Screen.RendererFactory = (element, rendererType) =>
            {
                var renderer = (IVisualElementRenderer)(rendererType.GetConstructor(new[] { typeof(Context) }) != null
                    ? Activator.CreateInstance(rendererType, Context)
                    : Activator.CreateInstance(rendererType));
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

namespace Xamarin.Forms.Platform.Android
{
    enum LifecycleState { None, OnCreate, OnStart, OnResume, OnPause, OnStop, OnRestart, OnDestroy }

    /// <summary>The activity that hosts the Forms application and turns its lifecycle into Start, Sleep and Resume.</summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application application;
        LifecycleState previous, current;

        /// <summary>
        /// This stub only stores the application and makes it current. Xamarin.Forms'
        /// LoadApplication also throws on a null application and builds the native views of its
        /// main page.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.SetCurrentApplication(application);
        }

        protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); Change(LifecycleState.OnCreate); }
        protected override void OnStart() { base.OnStart(); Change(LifecycleState.OnStart); }
        protected override void OnRestart() { base.OnRestart(); Change(LifecycleState.OnRestart); }
        protected override void OnResume() { base.OnResume(); Change(LifecycleState.OnResume); }
        protected override void OnPause() { base.OnPause(); Change(LifecycleState.OnPause); }
        protected override void OnStop() { base.OnStop(); Change(LifecycleState.OnStop); }
        protected override void OnDestroy() { base.OnDestroy(); Change(LifecycleState.OnDestroy); }

        void Change(LifecycleState state)
        {
            previous = current;
            current = state;
            if (application == null) return;
            if (previous == LifecycleState.OnCreate && current == LifecycleState.OnStart) application.SendStart();
            else if (previous == LifecycleState.OnRestart && current == LifecycleState.OnStart) application.SendResume();
            else if (previous == LifecycleState.OnPause && current == LifecycleState.OnStop) application.SendSleep();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    /// <summary>A renderer: a native view group tied to its Forms element.</summary>
    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        global::Android.Views.View IVisualElementRenderer.View => this;

        /// <summary>
        /// Xamarin.Forms throws ArgumentException for an element of the wrong type, where this cast
        /// throws InvalidCastException. It also follows the element's PropertyChanged, which this
        /// stub doesn't, so the element's values are copied only here.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    /// <summary>Entry: an edit text showing the entry's text and placeholder.</summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            // Only Text and Placeholder are copied, once per SetElement. The Xamarin.Forms
            // renderer also applies color, font, keyboard and alignment and keeps them updated.
            if (Control == null) SetNativeControl(new FormsEditText(Context));
            Control.Text = e.NewElement.Text;
            Control.Hint = e.NewElement.Placeholder;
        }
    }

    /// <summary>DatePicker: picking a date opens the date dialog, sets the day on it and presses its positive button.</summary>
    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>, IRendererInput
    {
        public DatePickerRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(new global::Android.Widget.EditText(Context));
            Control.Text = e.NewElement.Date.ToString(e.NewElement.Format);
        }

        protected virtual global::Android.App.DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            var view = Element;
            return new global::Android.App.DatePickerDialog(Context, (o, e) =>
            {
                view.Date = e.Date;
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }, year, month, day);
        }

        public bool Input(string command, string value)
        {
            if (command != "pick") return false;
            var date = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            var dialog = CreateDatePickerDialog(Element.Date.Year, Element.Date.Month - 1, Element.Date.Day);
            dialog.Show();
            dialog.DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
            dialog.Press((int)global::Android.Content.DialogButtonType.Positive);
            Control.Text = Element.Date.ToString(Element.Format);
            return true;
        }
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> plain = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        /// <summary>The element's renderer: an exported one made for it, else the plain one every shown element has.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element)
            => Screen.RendererOf(element) as IVisualElementRenderer ?? plain.GetValue(element, e =>
            {
                // Xamarin.Forms' GetRenderer gives null for an element with no renderer. This stub
                // instead makes a plain renderer and keeps it weakly per element, so each element
                // gets the same one on every call.
                var renderer = new PlainRenderer(Forms.Context);
                renderer.SetElement(e);
                return renderer;
            });

        sealed class PlainRenderer : VisualElementRenderer<VisualElement>
        {
            public PlainRenderer(Context context) : base(context) { }
        }
    }
}
