// Stand-in for the platform's web view: loads pages over HTTP, raises Navigating/Navigated and answers simple scripts from the loaded page.
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DeviceStandIn
{
    sealed class Browser : IWebViewDelegate
    {
        static ConditionalWeakTable<WebView, Browser> browsers = new ConditionalWeakTable<WebView, Browser>();

        readonly WebView view;
        public string Url = "";
        public string Html = "";
        /// <summary>The address of the page shown (Html's): while a load runs, Url already names the one coming.</summary>
        string location = "";
        /// <summary>"" when the page is shown, else "loading" or "failed".</summary>
        public string State = "";
        /// <summary>Counts the loads begun: a load that a later one overtook is dropped, as a browser stops the older navigation.</summary>
        int loads;

        Browser(WebView view)
        {
            this.view = view;
            ((IWebViewController)view).EvaluateJavaScriptRequested += Evaluate;
            view.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName) view.Source?.Load(this);
            };
            view.Source?.Load(this);
        }

        public static Browser Of(WebView view) => browsers.GetValue(view, v => new Browser(v));

        public void LoadHtml(string html, string baseUrl)
        {
            loads++;
            Html = html ?? "";
            Url = location = baseUrl ?? "about:blank";
            var source = new HtmlWebViewSource { Html = html, BaseUrl = baseUrl };
            ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, Url, WebNavigationResult.Success));
        }

        public async void LoadUrl(string url)
        {
            var controller = (IWebViewController)view;
            var source = new UrlWebViewSource { Url = url };
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            controller.SendNavigating(navigating);
            if (navigating.Cancel) return;
            Url = url;
            State = "loading";
            var load = ++loads;
            var result = WebNavigationResult.Success;
            string html, address;
            try
            {
                using (var response = await HeadlessPlatform.Http.GetAsync(url))
                {
                    html = await response.Content.ReadAsStringAsync();
                    address = response.RequestMessage.RequestUri.ToString();
                    if (!response.IsSuccessStatusCode) result = WebNavigationResult.Failure;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is InvalidOperationException || ex is UriFormatException)
            {
                html = "";
                address = url;
                result = ex is TaskCanceledException ? WebNavigationResult.Timeout : WebNavigationResult.Failure;
            }
            if (load != loads) return;
            (Html, Url, location) = (html, address, address);
            State = result == WebNavigationResult.Success ? "" : "failed";
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
        }

        /// <summary>Answers the page's location, its HTML and its title; other scripts give null (as a failed script does).</summary>
        Task<string> Evaluate(string script)
        {
            // Off Android, Forms wraps the script as try{JSON.stringify(eval('SCRIPT'))}catch(e){'null'};
            var wrapped = Regex.Match(script, @"eval\('(.*)'\)\)\}catch");
            if (wrapped.Success) script = Regex.Unescape(wrapped.Groups[1].Value);
            var expression = script.Trim().TrimEnd(';').Trim();
            switch (expression)
            {
                case "window.location.href":
                case "location.href":
                case "document.URL":
                case "document.location.href":
                    return Task.FromResult(location);
                case "document.documentElement.outerHTML":
                    return Task.FromResult(Html);
                case "document.body.innerHTML":
                    return Task.FromResult(Regex.Match(Html, @"<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value);
                case "document.title":
                    return Task.FromResult(Regex.Match(Html, @"<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value);
                default:
                    return Task.FromResult<string>(null);
            }
        }
    }
}
