using System;
using System.Linq;
using ServerStandIn;
using TurnUp.ViewModels.Slots;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>The main tab's dashboard and the category and company pages it opens.</summary>
    public class DashboardTests
    {
        static void Favourite(Phone phone, int companyId)
        {
            lock (phone.Data.Gate)
                phone.Data.Favourites.Add(new Favourite { Id = Guid.NewGuid(), CustomerId = App.Customer_ID, CompanyId = companyId });
        }

        static string Search(Phone phone, string keyword)
        {
            phone.Type("(entry: Search)", keyword);
            return phone.Tap("(entry: Search)");
        }

        /// <summary>The company page of a company found by the dashboard's search.</summary>
        static string OpenCompany(Phone phone, string name)
        {
            Search(phone, name);
            return phone.Tap("(tap) " + name);
        }

        /// <summary>The view model of the page on top of the navigation stack.</summary>
        static T Shown<T>() where T : class =>
            ((Xamarin.Forms.NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage.BindingContext as T;

        [Fact]
        public void CategoryGridOpensACategoryOrSaysComingSoon()
        {
            using var phone = new Phone();
            phone.SignUp();
            var screen = phone.Tap("(tap) Restaurants");
            Assert.Contains("Restaurants Coming Soon!", screen);
            Assert.Contains("== MainTabPage", phone.Do("answer Ok"));
            screen = phone.Tap("(tap) Hairdresser");
            Assert.Contains("== CategoryDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
        }

        [Fact]
        public void CarouselOpensFavouritesAndPromotionLinks()
        {
            using var phone = new Phone();
            phone.SignUp();
            Favourite(phone, 1);
            Favourite(phone, 6);
            var screen = phone.Do("pull");
            Assert.Contains("(tap) Kapsalon Veldstraat | Hairdresser | Veldstraat 12, 9000 Gent", screen);
            screen = phone.Tap("(tap) Kapsalon Veldstraat | Hairdresser");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
            phone.Do("back");
            Assert.Contains("== LastMinutesPage", phone.Tap("(tap) Last Minute Barbers | Last minute"));
            phone.Do("back");
            screen = phone.Tap("(tap) Gentse Feesten deals");
            Assert.Contains("== MainTabPage", screen);
            Assert.Contains("url: https://events.example/gentse-feesten", screen);
        }

        [Fact]
        public void CarouselRowsAreNotRepeatedInsideThemselves()
        {
            using var phone = new Phone();
            var screen = phone.SignUp();
            Assert.Single(screen.Split('\n'), line => line.Contains("Gentse Feesten deals | Discounts in the city centre | Korenmarkt, Gent | Add to queue"));
        }

        [Fact]
        public void SearchListsCompaniesOnceAndEmployees()
        {
            using var phone = new Phone();
            phone.SignUp();
            Assert.Contains("toast: Enter a keyword", phone.Tap("(entry: Search)"));
            var screen = Search(phone, "kap");
            Assert.Single(screen.Split('\n'), line => line.Contains("(tap) Kapsalon Veldstraat | Veldstraat Gent"));
            Assert.Contains("(tap) Kapsalon Brugge | Steenstraat Brugge", screen);
            screen = Search(phone, "sofie");
            Assert.Contains("(tap) Sofie Peeters | Kapsalon Veldstraat", screen);
            Assert.DoesNotContain("Kapsalon Brugge", screen);
            screen = phone.Tap("(tap) Sofie Peeters");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
            phone.Do("back");
            Assert.Contains("Sorry, no results found", Search(phone, "nobody-by-that-name"));
        }

        [Fact]
        public void ADisabledCompanyOpensItsSiteOutsideTheApp()
        {
            using var phone = new Phone();
            phone.SignUp();
            var screen = OpenCompany(phone, "Bakkerij Ledeberg");
            Assert.Contains("== MainTabPage", screen);
            Assert.Contains("url: https://bakkerij-ledeberg.example/", screen);
        }

        [Fact]
        public void PullToRefreshReloadsTheCarousel()
        {
            using var phone = new Phone();
            var screen = phone.SignUp();
            Assert.DoesNotContain("Yoga Studio Patershol", screen);
            Favourite(phone, 3);
            Assert.Contains("(tap) Yoga Studio Patershol | Sport", phone.Do("pull"));
        }
    }
}
