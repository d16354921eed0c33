/*
 * Builds the company detail page: a refreshable scroll with a header (photo, tinted filter, name,
 * category, location, phone, back and favourite controls) above two treatment columns, plus a busy
 * overlay bound to IsBusy. InitializeComponent first lets a resource loader or XAML file provider
 * supply the markup at runtime, and otherwise builds the whole tree in code; both paths fill the
 * four named fields.
 */
namespace TurnUp.Views.Company
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Company\\CompanyDetailPage.xaml")]
public partial class CompanyDetailPage : global::Xamarin.Forms.ContentPage {

global::Xamarin.Forms.ScrollView MainScroll;
global::Xamarin.Forms.Label CompanyCategory;
global::Xamarin.Forms.Label CompanyLocation;
global::Xamarin.Forms.Label CompanyPhoneNo;

/// <summary>
/// The code-built path registers each named element in the page's name scope before setting the
/// fields, so lookups by name match the runtime path.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
private void InitializeComponent() {
if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled)
{
var resourceLoadingQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
resourceLoadingQuery.AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(CompanyDetailPage)).Assembly.GetName();
resourceLoadingQuery.ResourcePath = "Views/Company/CompanyDetailPage.xaml";
resourceLoadingQuery.Instance = this;
if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoadingQuery))
{
__InitComponentRuntime();
return;
}
}
if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null)
{
__InitComponentRuntime();
return;
}
			global::TurnUp.Views.Style.GlobalStyle __resources = new global::TurnUp.Views.Style.GlobalStyle();
global::TurnUp.Converters.CategoryNameFilterConverter __converters1 = new global::TurnUp.Converters.CategoryNameFilterConverter();
global::TurnUp.Converters.TileOpacityColorConverter __converters2 = new global::TurnUp.Converters.TileOpacityColorConverter();
global::TurnUp.Converters.TileColorConverter __converters3 = new global::TurnUp.Converters.TileColorConverter();
global::TurnUp.Converters.TileTextColorConverter __converters4 = new global::TurnUp.Converters.TileTextColorConverter();
global::TurnUp.Converters.CompanyOpenSlotsTimeConverter __converters5 = new global::TurnUp.Converters.CompanyOpenSlotsTimeConverter();
global::Xamarin.Forms.ResourceDictionary __resources0 = new global::Xamarin.Forms.ResourceDictionary();
global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension2 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.Image headerImage = new global::Xamarin.Forms.Image();
global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
global::Xamarin.Forms.BoxView MainFilter = new global::Xamarin.Forms.BoxView();
global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension3 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension3 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.Label CompanyName = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.TapGestureRecognizer categoryTap = new global::Xamarin.Forms.TapGestureRecognizer();
			global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension4 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
			global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension4 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.Label categoryLabel = new global::Xamarin.Forms.Label();
global::Xamarin.Forms.StackLayout categoryStack = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.TapGestureRecognizer locationTap = new global::Xamarin.Forms.TapGestureRecognizer();
global::Xamarin.Forms.Image locationIcon = new global::Xamarin.Forms.Image();
global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension6 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension5 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.Label locationLabel = new global::Xamarin.Forms.Label();
global::Xamarin.Forms.StackLayout locationStack = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.TapGestureRecognizer phoneTap = new global::Xamarin.Forms.TapGestureRecognizer();
global::Xamarin.Forms.Image phoneIcon = new global::Xamarin.Forms.Image();
global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension7 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension6 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.Label phoneLabel = new global::Xamarin.Forms.Label();
global::Xamarin.Forms.StackLayout phoneStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.StackLayout infoStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension7 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.TapGestureRecognizer backTap = new global::Xamarin.Forms.TapGestureRecognizer();
			global::Xamarin.Forms.Xaml.BindingExtension BindingExtension8 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.ImageButton backButton = new global::Xamarin.Forms.ImageButton();
global::Xamarin.Forms.Xaml.StaticResourceExtension MarkupExtension8 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
TurnUp.Helpers.TranslateExtension translateExtension = new TurnUp.Helpers.TranslateExtension();
global::Xamarin.Forms.Label backLabel = new global::Xamarin.Forms.Label();
global::Xamarin.Forms.StackLayout backStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension9 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.TapGestureRecognizer removeFavouriteTap = new global::Xamarin.Forms.TapGestureRecognizer();
global::Xamarin.Forms.Image favouriteIcon = new global::Xamarin.Forms.Image();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension10 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.TapGestureRecognizer createFavouriteTap = new global::Xamarin.Forms.TapGestureRecognizer();
global::Xamarin.Forms.Image notFavouriteIcon = new global::Xamarin.Forms.Image();
global::Xamarin.Forms.StackLayout favouriteStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.Grid headerGrid = new global::Xamarin.Forms.Grid();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension11 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.DataTemplate evenTemplate = new global::Xamarin.Forms.DataTemplate();
global::Xamarin.Forms.StackLayout evenTreatmentStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.Xaml.BindingExtension BindingExtension12 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.DataTemplate oddTemplate = new global::Xamarin.Forms.DataTemplate();
global::Xamarin.Forms.StackLayout oddTreatmentStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.Grid treatmentGrid = new global::Xamarin.Forms.Grid();
global::Xamarin.Forms.StackLayout scrollStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.ScrollView scrollView = new global::Xamarin.Forms.ScrollView();
global::Xamarin.Forms.RefreshView refreshView = new global::Xamarin.Forms.RefreshView();
global::Xamarin.Forms.StackLayout mainStack = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.Xaml.BindingExtension BindingExtension13 = new global::Xamarin.Forms.Xaml.BindingExtension();
global::Xamarin.Forms.ActivityIndicator activityIndicator = new global::Xamarin.Forms.ActivityIndicator();
global::Xamarin.Forms.StackLayout busyStack = new global::Xamarin.Forms.StackLayout();
global::Xamarin.Forms.Grid rootGrid = new global::Xamarin.Forms.Grid();
TurnUp.Views.Company.CompanyDetailPage __parent = this;
global::Xamarin.Forms.Internals.INameScope __scope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(__parent);
if (__scope == null)
__scope = new global::Xamarin.Forms.Internals.NameScope();
global::Xamarin.Forms.Internals.NameScope.SetNameScope(__parent, __scope);
__scope.RegisterName("MainScroll", scrollView);
			if (scrollView.StyleId == null) scrollView.StyleId = "MainScroll";
__scope.RegisterName("CompanyCategory", categoryLabel);
			if (categoryLabel.StyleId == null) categoryLabel.StyleId = "CompanyCategory";
__scope.RegisterName("CompanyLocation", locationLabel);
			if (locationLabel.StyleId == null) locationLabel.StyleId = "CompanyLocation";
__scope.RegisterName("CompanyPhoneNo", phoneLabel);
			if (phoneLabel.StyleId == null) phoneLabel.StyleId = "CompanyPhoneNo";
MainScroll = scrollView;
CompanyCategory = categoryLabel;
CompanyLocation = locationLabel;
CompanyPhoneNo = phoneLabel;
__parent.Resources = __resources0;
__resources0.MergedDictionaries.Add(__resources);
__resources0.Add("CategoryNameConvert", __converters1);
__resources0.Add("OpacityColor", __converters2);
__resources0.Add("BoxColor", __converters3);
__resources0.Add("TileTextColor", __converters4);
__resources0.Add("OpenSlots", __converters5);
__parent.SetValue (global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
__parent.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Red);
__parent.SetValue (global::Xamarin.Forms.NavigationPage.HasNavigationBarProperty, false);
__parent.Resources = __resources0;
rootGrid.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color(0.83921569585800171, 0.58431375026702881, 0.60784316062927246, 1.0));
mainStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
mainStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
MarkupExtension.Key = "BackgroundColor";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.RefreshView.RefreshColorProperty, __scope);
__serviceProviderMarkupExtension.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension);
__serviceProviderMarkupExtension.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension);
__serviceProviderMarkupExtension.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(21, 30)));
refreshView.RefreshColor = (global::Xamarin.Forms.Color)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension).ProvideValue(__serviceProviderMarkupExtension);
BindingExtension.Path = "IsRefreshing";
refreshView.SetBinding(global::Xamarin.Forms.RefreshView.IsRefreshingProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension).ProvideValue(null));
BindingExtension2.Path = "RefreshTilesCommand";
refreshView.SetBinding(global::Xamarin.Forms.RefreshView.CommandProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension2).ProvideValue(null));
scrollView.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
scrollView.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
scrollStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
scrollStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
scrollStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
headerImage.SetValue(global::Xamarin.Forms.Image.AspectProperty, global::Xamarin.Forms.Aspect.AspectFill);
headerImage.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, (double)250);
headerImage.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
headerImage.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("furniture1.jpg"));
headerGrid.Children.Add(headerImage);
MarkupExtension2.Key = "red";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension2 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension2 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { MainFilter, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.VisualElement.BackgroundColorProperty, __scope);
__serviceProviderMarkupExtension2.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension2);
__serviceProviderMarkupExtension2.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension2);
__serviceProviderMarkupExtension2.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension2.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(26, 38)));
MainFilter.BackgroundColor = (global::Xamarin.Forms.Color)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension2).ProvideValue(__serviceProviderMarkupExtension2);
MainFilter.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
MainFilter.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0.5);
headerGrid.Children.Add(MainFilter);
infoStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5, 5));
infoStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
infoStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)10);
infoStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
CompanyName.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
MarkupExtension3.Key = "Manrope-Bold";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension3 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension3 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { CompanyName, infoStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.Label.FontFamilyProperty, __scope);
__serviceProviderMarkupExtension3.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension3);
__serviceProviderMarkupExtension3.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension3);
__serviceProviderMarkupExtension3.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension3.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(30, 40)));
CompanyName.FontFamily = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension3).ProvideValue(__serviceProviderMarkupExtension3).PlatformValue();
CompanyName.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("20"));
CompanyName.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
CompanyName.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start"));
BindingExtension3.Path = "CompanyName";
CompanyName.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension3).ProvideValue(null));
CompanyName.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
CompanyName.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
infoStack.Children.Add(CompanyName);
categoryStack.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
categoryStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
categoryStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
categoryStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)10);
categoryStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
			categoryTap.Tapped += __parent.Location_Tapped;
			categoryStack.GestureRecognizers.Add(categoryTap);
categoryLabel.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
MarkupExtension4.Key = "Manrope-Bold";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension4 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension4 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { categoryLabel, categoryStack, infoStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.Label.FontFamilyProperty, __scope);
__serviceProviderMarkupExtension4.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension4);
__serviceProviderMarkupExtension4.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension4);
__serviceProviderMarkupExtension4.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension4.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(38, 44)));
categoryLabel.FontFamily = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension4).ProvideValue(__serviceProviderMarkupExtension4).PlatformValue();
categoryLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("16"));
categoryLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
MarkupExtension5.Key = "CategoryNameConvert";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension5 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension5 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { BindingExtension4, categoryLabel, categoryStack, infoStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Xaml.BindingExtension), "Converter"), __scope);
__serviceProviderMarkupExtension5.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension5);
__serviceProviderMarkupExtension5.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension5);
__serviceProviderMarkupExtension5.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension5.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(40, 44)));
BindingExtension4.Converter = (global::Xamarin.Forms.IValueConverter)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension5).ProvideValue(__serviceProviderMarkupExtension5);
BindingExtension4.Path = "CompanyCategory";
categoryLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension4).ProvideValue(null));
categoryLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
categoryLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
categoryStack.Children.Add(categoryLabel);
infoStack.Children.Add(categoryStack);
locationStack.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
locationStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
locationStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
locationStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)10);
locationStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
			locationTap.Tapped += __parent.Location_Tapped;
			locationStack.GestureRecognizers.Add(locationTap);
locationIcon.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
locationIcon.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("adress.png"));
locationIcon.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
locationIcon.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, (double)20);
locationStack.Children.Add(locationIcon);
MarkupExtension6.Key = "Manrope-Bold";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension6 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension6 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { locationLabel, locationStack, infoStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.Label.FontFamilyProperty, __scope);
__serviceProviderMarkupExtension6.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension6);
__serviceProviderMarkupExtension6.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension6);
__serviceProviderMarkupExtension6.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension6.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(49, 44)));
locationLabel.FontFamily = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension6).ProvideValue(__serviceProviderMarkupExtension6).PlatformValue();
locationLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"));
locationLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
BindingExtension5.Path = "CompanyLocation";
locationLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension5).ProvideValue(null));
locationLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
locationLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
locationStack.Children.Add(locationLabel);
infoStack.Children.Add(locationStack);
phoneStack.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
phoneStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
phoneStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
phoneStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)10);
phoneStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
			phoneTap.Tapped += __parent.OnPhoneTap;
			phoneStack.GestureRecognizers.Add(phoneTap);
phoneIcon.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
phoneIcon.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("phone.png"));
phoneIcon.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
phoneIcon.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, (double)20);
phoneStack.Children.Add(phoneIcon);
MarkupExtension7.Key = "Manrope-Bold";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension7 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension7 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { phoneLabel, phoneStack, infoStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.Label.FontFamilyProperty, __scope);
__serviceProviderMarkupExtension7.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension7);
__serviceProviderMarkupExtension7.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension7);
__serviceProviderMarkupExtension7.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension7.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(60, 44)));
phoneLabel.FontFamily = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension7).ProvideValue(__serviceProviderMarkupExtension7).PlatformValue();
phoneLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"));
phoneLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
BindingExtension6.Path = "CompanyPhone";
phoneLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension6).ProvideValue(null));
phoneLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
phoneLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
phoneStack.Children.Add(phoneLabel);
infoStack.Children.Add(phoneStack);
headerGrid.Children.Add(infoStack);
backStack.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0));
backStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10));
backStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
backStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
backStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
backStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)3);
backStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
BindingExtension7.Path = "GoBackCommand";
			backTap.SetBinding (global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension7).ProvideValue(null));
			backStack.GestureRecognizers.Add(backTap);
backButton.SetValue(global::Xamarin.Forms.ImageButton.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
backButton.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
BindingExtension8.Path = "GoBackCommand";
backButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension8).ProvideValue(null));
backButton.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, (double)20);
backButton.SetValue(global::Xamarin.Forms.ImageButton.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("backbtn2.png"));
backStack.Children.Add(backButton);
MarkupExtension8.Key = "Manrope-Bold";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceProviderMarkupExtension8 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetMarkupExtension8 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { backLabel, backStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.Label.FontFamilyProperty, __scope);
__serviceProviderMarkupExtension8.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetMarkupExtension8);
__serviceProviderMarkupExtension8.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetMarkupExtension8);
__serviceProviderMarkupExtension8.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceProviderMarkupExtension8.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(76, 40)));
backLabel.FontFamily = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)MarkupExtension8).ProvideValue(__serviceProviderMarkupExtension8).PlatformValue();
backLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"));
backLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
translateExtension.Text = "BackButton";

global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider __serviceTranslateExtension = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider __provideValueTargetTranslateExtension = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { backLabel, backStack, headerGrid, scrollStack, scrollView, refreshView, mainStack, rootGrid, __parent, }, global::Xamarin.Forms.Label.TextProperty, __scope);
__serviceTranslateExtension.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __provideValueTargetTranslateExtension);
__serviceTranslateExtension.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __provideValueTargetTranslateExtension);
__serviceTranslateExtension.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(new NamespaceResolver {
{ "", "http://xamarin.com/schemas/2014/forms" },
{ "x", "http://schemas.microsoft.com/winfx/2009/xaml" },
{ "FFImage", "clr-namespace:FFImageLoading.Svg.Forms;assembly=FFImageLoading.Svg.Forms" },
{ "border", "clr-namespace:Syncfusion.XForms.Border;assembly=Syncfusion.Core.XForms" },
{ "converter", "clr-namespace:TurnUp.Converters" },
{ "ios", "clr-namespace:Xamarin.Forms.PlatformConfiguration.iOSSpecific;assembly=Xamarin.Forms.Core" },
{ "localization", "clr-namespace:TurnUp.Helpers" },
{ "style", "clr-namespace:TurnUp.Views.Style" },
{ "switch", "clr-namespace:Syncfusion.XForms.Buttons;assembly=Syncfusion.Buttons.XForms" }
}, System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(TurnUp.Views.Company.CompanyDetailPage)).Assembly));
__serviceTranslateExtension.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(78, 40)));
backLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)translateExtension).ProvideValue(__serviceTranslateExtension));
backLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.White);
backLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
backStack.Children.Add(backLabel);
headerGrid.Children.Add(backStack);
favouriteStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
favouriteStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
favouriteStack.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
favouriteStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
favouriteIcon.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 10, 20, 0));
favouriteIcon.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
favouriteIcon.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
BindingExtension9.Path = "IsFavouriteCompany";
favouriteIcon.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension9).ProvideValue(null));
favouriteIcon.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("heart.png"));
favouriteIcon.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
favouriteIcon.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, (double)40);
			removeFavouriteTap.Tapped += __parent.RemoveFavouriteCompany;
favouriteIcon.GestureRecognizers.Add(removeFavouriteTap);
favouriteStack.Children.Add(favouriteIcon);
notFavouriteIcon.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 10, 20, 0));
notFavouriteIcon.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
notFavouriteIcon.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
BindingExtension10.Path = "NotFavouriteCompany";
notFavouriteIcon.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension10).ProvideValue(null));
notFavouriteIcon.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("heart_empty.png"));
notFavouriteIcon.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
notFavouriteIcon.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, (double)40);
			createFavouriteTap.Tapped += __parent.CreateFavouriteCompany;
notFavouriteIcon.GestureRecognizers.Add(createFavouriteTap);
favouriteStack.Children.Add(notFavouriteIcon);
headerGrid.Children.Add(favouriteStack);
scrollStack.Children.Add(headerGrid);
treatmentGrid.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10, 10));
treatmentGrid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5, 0));
treatmentGrid.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
treatmentGrid.SetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty, new global::Xamarin.Forms.ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*"));
treatmentGrid.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, (double)15);
treatmentGrid.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, (double)0);
evenTreatmentStack.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
evenTreatmentStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
evenTreatmentStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
BindingExtension11.Path = "TreatmentEvenList";
evenTreatmentStack.SetBinding(global::Xamarin.Forms.BindableLayout.ItemsSourceProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension11).ProvideValue(null));
evenTreatmentStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
evenTreatmentStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)0);
((global::Xamarin.Forms.Internals.IDataTemplate)evenTemplate).LoadTemplate = __parent.LoadDataTemplate;
evenTreatmentStack.SetValue(global::Xamarin.Forms.BindableLayout.ItemTemplateProperty, evenTemplate);
treatmentGrid.Children.Add(evenTreatmentStack);
oddTreatmentStack.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
oddTreatmentStack.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
oddTreatmentStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
BindingExtension12.Path = "TreatmentOddList";
oddTreatmentStack.SetBinding(global::Xamarin.Forms.BindableLayout.ItemsSourceProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension12).ProvideValue(null));
oddTreatmentStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
oddTreatmentStack.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, (double)0);
((global::Xamarin.Forms.Internals.IDataTemplate)oddTemplate).LoadTemplate = ((global::Xamarin.Forms.Internals.IDataTemplate)__parent.CreateTreatmentTemplate()).LoadTemplate;
oddTreatmentStack.SetValue(global::Xamarin.Forms.BindableLayout.ItemTemplateProperty, oddTemplate);
treatmentGrid.Children.Add(oddTreatmentStack);
scrollStack.Children.Add(treatmentGrid);
scrollView.Content = scrollStack;
refreshView.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, scrollView);
mainStack.Children.Add(refreshView);
rootGrid.Children.Add(mainStack);
busyStack.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.LightGray);
busyStack.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
BindingExtension13.Path = "IsBusy";
busyStack.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)BindingExtension13).ProvideValue(null));
busyStack.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0.7);
busyStack.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
activityIndicator.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
activityIndicator.SetValue(global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, true);
activityIndicator.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("true"));
activityIndicator.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
busyStack.Children.Add(activityIndicator);
rootGrid.Children.Add(busyStack);
__parent.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, rootGrid);
}

/// <summary>
/// The namespace resolver filled with a collection initializer above; the Forms one has Add but is not enumerable.
/// </summary>
private sealed class NamespaceResolver : global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver, global::System.Collections.IEnumerable {
global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() { yield break; }
}

/// <summary>
/// The runtime path loads the markup, then fetches each field by its registered name.
/// </summary>
private void __InitComponentRuntime() {
global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CompanyDetailPage));
MainScroll = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "MainScroll");
CompanyCategory = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "CompanyCategory");
CompanyLocation = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "CompanyLocation");
CompanyPhoneNo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "CompanyPhoneNo");
}
}
}
