// Stands in for Prism's view-model location (Prism.Mvvm): the naming convention used when no view model is registered.
using System;

namespace Prism.Mvvm
{
    internal static class ViewModelTypes
    {
        /// <summary>X.Views.Sub.NamePage → X.ViewModels.Sub.NamePageViewModel (a name ending in "View" gets "Model"), in the page's assembly; null when absent.</summary>
        internal static Type ByConvention(Type page)
        {
            var name = page.FullName;
            if (name == null || !name.Contains(".Views."))
                return null;
            name = name.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            return page.Assembly.GetType(name, false);
        }
    }
}
