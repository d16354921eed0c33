using System;
using System.Globalization;
using System.Resources;

namespace TurnUp.Helpers
{
    /// <summary>
    /// A view model's texts in the language it was built with: Resources["Key"].
    /// </summary>
    public class LocalResources
    {
        private readonly ResourceManager resourceManager;
        private readonly CultureInfo culture;

        public LocalResources(Type resourceSource, string languageCode)
        {
            resourceManager = new ResourceManager(resourceSource);
            culture = new CultureInfo(languageCode ?? "");
        }

        public string this[string key] => resourceManager.GetString(key, culture) ?? key;
    }
}
