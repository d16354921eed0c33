// Stands in for Prism's PageNavigationService: URI navigation over Xamarin.Forms pages, bound to the page it serves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal sealed class PageNavigationService : INavigationService
    {
        /// <summary>One navigation step: a page shown alone, or a NavigationPage shown holding the pages after it.</summary>
        private sealed class Step
        {
            public Page Shown;
            public readonly List<Page> Created = new List<Page>();
        }

        private readonly PrismContainer _container;
        private readonly Application _app;

        public PageNavigationService(PrismContainer container, Application app)
        {
            _container = container;
            _app = app;
        }

        /// <summary>The page this service belongs to; null for the application's own service (it acts from the page in view).</summary>
        internal Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) =>
            NavigateAsync(name, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri) =>
            NavigateAsync(uri.IsAbsoluteUri ? Uri.UnescapeDataString(uri.AbsolutePath) + uri.Query : uri.OriginalString, null, null, true);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            // This stub asks no page or view model whether it may be left, here or in GoBackAsync;
            // Prism's service first checks IConfirmNavigation and IConfirmNavigationAsync and
            // stops when they refuse.
            try
            {
                if (string.IsNullOrWhiteSpace(name))
                    throw new ArgumentException("The navigation URI is empty.", nameof(name));
                var segments = name.Trim().Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (segments.Length == 0)
                    throw new ArgumentException($"The navigation URI '{name}' names no page.", nameof(name));
                var steps = new List<Step>();
                var queries = new Dictionary<Page, INavigationParameters>();
                foreach (var segment in segments)
                {
                    var cut = segment.IndexOf('?');
                    var segmentParameters = new NavigationParameters(cut < 0 ? null : segment.Substring(cut + 1));
                    foreach (var pair in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
                        segmentParameters.Add(pair.Key, pair.Value);
                    // A ".." segment is looked up here as a registered page name, so it fails in
                    // CreatePage; Prism reads "../" as removing the current page before the rest
                    // is navigated.
                    var page = CreatePage(cut < 0 ? segment : segment.Substring(0, cut));
                    queries[page] = segmentParameters;
                    if (page is NavigationPage || steps.Count == 0 || !(steps[steps.Count - 1].Shown is NavigationPage))
                        steps.Add(new Step { Shown = page });
                    steps[steps.Count - 1].Created.Add(page);
                }
                foreach (var step in steps.Where(s => s.Shown is NavigationPage))
                    foreach (var child in step.Created.Skip(1))
                        await ((NavigationPage)step.Shown).PushAsync(child, false);

                if (name.TrimStart().StartsWith("/", StringComparison.Ordinal) || _app.MainPage == null)
                    await Reset(steps, queries, parameters, animated);
                else
                    await Push(Page ?? Visible(), steps, queries, parameters ?? new NavigationParameters(), useModalNavigation, animated);
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                return new NavigationResult { Exception = e };
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            try
            {
                parameters = parameters ?? new NavigationParameters();
                var page = Page ?? Visible();
                if (page?.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                {
                    var popped = navigationPage.CurrentPage;
                    Notify<INavigatedAware>(popped, aware => aware.OnNavigatedFrom(parameters));
                    await navigationPage.PopAsync(true);
                    Notify<INavigatedAware>(navigationPage.CurrentPage, aware => aware.OnNavigatedTo(parameters));
                    Notify<IDestructible>(popped, destructible => destructible.Destroy());
                    return new NavigationResult { Success = true };
                }
                var modals = _app.MainPage?.Navigation.ModalStack;
                if (page != null && modals != null && modals.Contains(Root(page)))
                {
                    var top = modals[modals.Count - 1];
                    Notify<INavigatedAware>(Leaf(top), aware => aware.OnNavigatedFrom(parameters));
                    await _app.MainPage.Navigation.PopModalAsync(true);
                    Notify<INavigatedAware>(Visible(), aware => aware.OnNavigatedTo(parameters));
                    foreach (var gone in Stack(top))
                        Notify<IDestructible>(gone, destructible => destructible.Destroy());
                    return new NavigationResult { Success = true };
                }
                return new NavigationResult { Exception = new InvalidOperationException("There is no page to go back to.") };
            }
            catch (Exception e)
            {
                return new NavigationResult { Exception = e };
            }
        }

        /// <summary>Builds a registered page through the container, with its view model and a navigation service of its own.</summary>
        private Page CreatePage(string name)
        {
            var pageType = _container.RegisteredType(typeof(object), name)
                ?? throw new InvalidOperationException($"No page is registered for navigation under the name '{name}'.");
            var navigation = new PageNavigationService(_container, _app);
            var overrides = new Dictionary<Type, object> { [typeof(INavigationService)] = navigation };
            _container.ViewModels.TryGetValue(pageType, out var viewModelType);
            object viewModel = null;
            if (viewModelType != null)
                overrides[viewModelType] = viewModel = _container.Resolve(viewModelType, null, overrides);
            var page = (Page)_container.Resolve(typeof(object), name, overrides);
            navigation.Page = page;
            if (viewModel != null && !viewModelType.IsInstanceOfType(page.BindingContext))
                page.BindingContext = viewModel;
            return page;
        }

        /// <summary>Absolute navigation: the steps replace MainPage and every page shown before is destroyed.</summary>
        private async Task Reset(List<Step> steps, Dictionary<Page, INavigationParameters> queries, INavigationParameters parameters, bool animated)
        {
            var old = new List<Page>();
            if (_app.MainPage != null)
            {
                Notify<INavigatedAware>(Visible(), aware => aware.OnNavigatedFrom(parameters ?? new NavigationParameters()));
                var modals = _app.MainPage.Navigation.ModalStack;
                old.AddRange(modals.SelectMany(Stack));
                old.AddRange(Stack(_app.MainPage));
                while (_app.MainPage.Navigation.ModalStack.Count > 0)
                    await _app.MainPage.Navigation.PopModalAsync(false);
            }
            _app.MainPage = steps[0].Shown;
            NotifyShown(steps[0], queries);
            await Push(Leaf(steps[0].Shown), steps.Skip(1).ToList(), queries, null, null, animated);
            foreach (var page in old)
                Notify<IDestructible>(page, destructible => destructible.Destroy());
        }

        /// <summary>Relative navigation from <paramref name="from"/>: each step is pushed onto its NavigationPage, or modally.
        /// The page left is told so with <paramref name="leftParameters"/> unless they are null.</summary>
        private async Task Push(Page from, List<Step> steps, Dictionary<Page, INavigationParameters> queries, INavigationParameters leftParameters, bool? useModalNavigation, bool animated)
        {
            if (steps.Count == 0)
                return;
            // Only a NavigationPage hosts the next page in this stub, so a page after a
            // MasterDetailPage is pushed modally; Prism instead makes a page that follows a
            // MasterDetailPage its Detail.
            var container = from as NavigationPage ?? from?.Parent as NavigationPage;
            var modal = useModalNavigation == true || container == null || steps[0].Shown is NavigationPage;
            if (leftParameters != null)
                Notify<INavigatedAware>(modal ? Visible() : container.CurrentPage, aware => aware.OnNavigatedFrom(leftParameters));
            foreach (var step in steps)
            {
                if (useModalNavigation == true || container == null || step.Shown is NavigationPage)
                {
                    await _app.MainPage.Navigation.PushModalAsync(step.Shown, animated);
                    container = step.Shown as NavigationPage;
                }
                else
                    await container.PushAsync(step.Shown, animated);
                NotifyShown(step, queries);
            }
        }

        private static void NotifyShown(Step step, Dictionary<Page, INavigationParameters> queries)
        {
            foreach (var page in step.Created)
                Notify<INavigatedAware>(page, aware => aware.OnNavigatedTo(queries[page]));
        }

        /// <summary>The page in view: the top modal page or MainPage, down to the current page of a NavigationPage.</summary>
        private Page Visible()
        {
            var modals = _app.MainPage?.Navigation.ModalStack;
            return Leaf(modals != null && modals.Count > 0 ? modals[modals.Count - 1] : _app.MainPage);
        }

        private static Page Leaf(Page page)
        {
            while (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                page = navigationPage.CurrentPage;
            return page;
        }

        private static Page Root(Page page)
        {
            while (page.Parent is Page parent)
                page = parent;
            return page;
        }

        /// <summary>A shown page with the pages a NavigationPage holds.</summary>
        private static IEnumerable<Page> Stack(Page page) =>
            page is NavigationPage navigationPage ? navigationPage.Navigation.NavigationStack.Prepend(page) : new[] { page };

        /// <summary>Calls <paramref name="call"/> on the page and on its view model when they implement <typeparamref name="T"/>.</summary>
        private static void Notify<T>(Page page, Action<T> call) where T : class
        {
            if (page == null)
                return;
            if (page is T aware)
                call(aware);
            if (page.BindingContext is T viewModel && !ReferenceEquals(viewModel, page))
                call(viewModel);
        }
    }
}
