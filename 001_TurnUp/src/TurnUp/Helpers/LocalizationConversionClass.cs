using Newtonsoft.Json;
using TurnUp.Models.CategoryModel;

namespace TurnUp.Helpers
{
    /// <summary>
    /// Picks the current language's text out of a server name such as {"en":..,"fr":..,"nl":..};
    /// nl and fr have their own texts, every other language gets en. A plain text is returned as it is.
    /// </summary>
    public static class LocalizationConversionClass
    {
        public static string Convert(string json)
        {
            if (string.IsNullOrEmpty(json) || !json.TrimStart().StartsWith("{"))
                return json;
            var names = JsonConvert.DeserializeObject<CompanyNameLocaleModel>(json);
            if (names == null)
                return json;
            switch (App.CurrentLanguage.ToLower())
            {
                case "nl":
                    return names.nl;
                case "fr":
                    return names.fr;
                default:
                    return names.en;
            }
        }
    }
}
