using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>The iOS head, started as the device starts it (UIApplication.Main's launch of AppDelegate).</summary>
    public class IosTests
    {
        [Fact]
        public void EveryFrameShownGetsTheWhiteRoundedClippedLayer()
        {
            using var phone = new Phone();
            var iphone = new IPhone();
            Assert.StartsWith("== LastMinutePage", iphone.Start());
            var frames = iphone.ShownElements().Where(e => e.GetType().Name == "Frame").ToList();
            Assert.NotEmpty(frames);
            foreach (var frame in frames)
            {
                dynamic renderer = iphone.RendererOf(frame);
                Assert.Equal("CustomFrameRenderer", (string)renderer.GetType().Name);
                Assert.True((bool)renderer.Layer.MasksToBounds);
                Assert.Equal(11.0, (double)renderer.Layer.BorderWidth);
                Assert.Equal(new[] { 1.0, 1.0, 1.0, 1.0 }, (double[])renderer.Layer.BorderColor.Components);
                Assert.Equal(10.0, (double)renderer.Layer.CornerRadius);
            }
        }

        [Fact]
        public void APushShowsItsNotificationAndOpensItsCompany()
        {
            using var phone = new Phone();
            var iphone = new IPhone();
            iphone.Start();
            var screen = iphone.Do("push title=New slot;body=Today 14:00;companyId=1;categoryId=2");
            Assert.Contains("notification: New slot - Today 14:00", screen);
            Assert.StartsWith("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
        }

        /// <summary>
        /// An iPhone on the Phone's server and data folder: the iOS head and all it loads in a load context of its own, so its
        /// Forms, device and app statics are its own as in a process of its own (the Android head's stay apart).
        /// </summary>
        sealed class IPhone : AssemblyLoadContext
        {
            static readonly string framework = Path.GetDirectoryName(typeof(object).Assembly.Location);

            public IPhone() : base("iPhone") { }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) && !File.Exists(Path.Combine(framework, name.Name + ".dll")) ? LoadFromAssemblyPath(path) : null;
            }

            Type Type(string assembly, string name) => LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name, true);

            object Screen(string method, params object[] args) => Type("DeviceStandIn", "DeviceStandIn.Screen").GetMethod(method).Invoke(null, args);

            /// <summary>Launches the app as iOS does and returns the first screen.</summary>
            public string Start()
            {
                var launch = Type("Xamarin.iOS", "IosStandIn.IosLauncher").GetMethod("Launch");
                launch.Invoke(null, new object[] { LoadFromAssemblyName(new AssemblyName("TurnUp.iOS")), "AppDelegate" });
                return (string)Screen("Show");
            }

            public string Do(string command) => (string)Screen("Execute", command);

            public object RendererOf(object element) => Screen("RendererOf", element);

            /// <summary>The elements of the page shown (the main page's current page).</summary>
            public List<object> ShownElements()
            {
                dynamic application = Type("Xamarin.Forms.Core", "Xamarin.Forms.Application").GetProperty("Current").GetValue(null);
                dynamic page = application.MainPage.CurrentPage;
                return ((IEnumerable<object>)page.Descendants()).ToList();
            }
        }
    }
}
