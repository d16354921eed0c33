using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Helpers
{
    /// <summary>
    /// {localization:Translate Key}: a one-way binding to the key's text in
    /// LocalizationResourceManager, so the text changes with the language.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding($"[{Text}]", BindingMode.OneWay, source: LocalizationResourceManager.Instance);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
