using System.ComponentModel;
using System.Globalization;

namespace TurnUp.Helpers
{
    /// <summary>
    /// The app's texts in the chosen language; TranslateExtension bindings read them through the
    /// indexer and follow SetCulture.
    /// </summary>
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

        public event PropertyChangedEventHandler PropertyChanged;

        private CultureInfo culture;

        /// <summary>
        /// The culture set last, else the one of App.CurrentLanguage.
        /// </summary>
        public CultureInfo CurrentCulture => culture ?? new CultureInfo(App.CurrentLanguage ?? "");

        public string this[string key] => Local.Local.ResourceManager.GetString(key, CurrentCulture) ?? key;

        public void SetCulture(CultureInfo culture)
        {
            this.culture = culture;
            Local.Local.Culture = culture;
            CultureInfo.CurrentUICulture = culture;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
    }
}
