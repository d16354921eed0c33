// Stand-in for Syncfusion.DataSource.Portable: the collection extensions the view models import.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syncfusion.DataSource.Extensions
{
    public static class DataSourceExtensions
    {
        /// <summary>A new ObservableCollection holding the items in order.</summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new ObservableCollection<T>(source);
    }
}

namespace Syncfusion.Data.Extensions
{
    /// <summary>
    /// CompanyDetailViewModel.cs only imports this namespace and calls nothing from it; a namespace
    /// exists only when a type is declared in it, so this empty class is all it holds.
    /// </summary>
    public static class DataExtensions
    {
    }
}
