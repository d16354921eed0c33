using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>Issue 7: the first launch, from the intro cards through GDPR, the mobile number, the code and the favourites to the main tabs.</summary>
    public class OnboardingTests
    {
        static string ToGdpr(Phone phone)
        {
            phone.Start();
            return phone.Tap("Next!");
        }

        static string ToMobileNumber(Phone phone)
        {
            ToGdpr(phone);
            phone.Tap("I agree to TurnUp processing");
            return phone.Tap("Next!");
        }

        static string ToOtp(Phone phone)
        {
            ToMobileNumber(phone);
            phone.Type("(entry: Mobile no)", "470123456");
            phone.Type("(entry: Firstname)", "Jan");
            phone.Type("(entry: Enter Your Lastname)", "Peeters");
            return phone.Tap("Next!");
        }

        static string ToCompanyPage(Phone phone)
        {
            ToOtp(phone);
            phone.Type("(entry: 1234)", phone.LastSmsCode());
            return phone.Tap("Next!");
        }

        static ServerStandIn.Customer Customer(Phone phone)
        {
            lock (phone.Data.Gate) return phone.Data.Customers.Single();
        }

        [Fact]
        public void FirstLaunchShowsTheIntroCardsThenGdpr()
        {
            using var phone = new Phone();
            var screen = phone.Start();
            Assert.Contains("== LastMinutePage", screen);
            Assert.Contains("Last minutes", screen);
            Assert.Contains("Next! 1/5", screen);
            screen = phone.Tap("(tap) 2");
            Assert.Contains("Agenda", screen);
            screen = phone.Tap("(tap) 1");
            Assert.Contains("Last minutes", screen);
            screen = phone.Tap("Next!");
            Assert.Contains("== GdprPage", screen);
            Assert.Contains("Next! 2/5", screen);
        }

        [Fact]
        public void GdprNeedsTheAcceptCheckAndOpensItsTexts()
        {
            using var phone = new Phone();
            ToGdpr(phone);
            var screen = phone.Tap("Next!");
            Assert.Contains("== GdprPage", screen);
            Assert.Contains("You must accept the GDPR", screen);

            Assert.Contains("== TermsWebView", phone.Tap("(link) Terms & Conditions"));
            Assert.Contains("== GdprPage", phone.Tap("backbtn.png"));
            Assert.Contains("== PrivacyPolicyWebView", phone.Tap("(link) \"TurnUp's privacy"));
            Assert.Contains("== GdprPage", phone.Do("back"));
            Assert.Contains("url: https://www.onboarding.example/", phone.Tap("I have read & agree"));

            Assert.Contains("(radio on)", phone.Tap("I agree to TurnUp processing"));
            Assert.Contains("== MobileNumberPage", phone.Tap("Next!"));
        }

        [Fact]
        public void MobileNumberRefusesAnEmptyOrMalformedNumberAndRegisters()
        {
            using var phone = new Phone();
            ToMobileNumber(phone);
            var screen = phone.Tap("Next!");
            Assert.Contains("Enter Phone No", screen);
            Assert.Contains("Enter Firstname", screen);
            Assert.Contains("Enter Lastname", screen);

            Assert.Contains("(picker) +31", phone.Do("pick " + DeviceStandIn.Screen.NumberOf("(picker) +32") + " +31"));
            phone.Type("(entry: Mobile no)", "12345");
            phone.Type("(entry: Firstname)", "Jan");
            phone.Type("(entry: Enter Your Lastname)", "Peeters");
            screen = phone.Tap("Next!");
            Assert.Contains("== MobileNumberPage", screen);
            Assert.Contains("toast: Please Provide Valid Mobile Number with country code", screen);
            lock (phone.Data.Gate) Assert.Empty(phone.Data.Customers);

            phone.Type("(entry: Mobile no)", "612345678");
            Assert.Contains("== OtpPage", phone.Tap("Next!"));
            Assert.Equal("+31612345678", Customer(phone).Phone);
            lock (phone.Data.Gate) Assert.StartsWith("SMS to +31612345678: ", phone.Data.Sms.Last());
        }

        [Fact]
        public void OtpRefusesAWrongCodeAndTheRightOneSignsInWithTheDevicesPlace()
        {
            using var phone = new Phone();
            Environment.SetEnvironmentVariable("TURNUP_LOCATION", "51.2089,3.2242");
            ToOtp(phone);
            var code = phone.LastSmsCode();
            phone.Type("(entry: 1234)", code == "1111" ? "2222" : "1111");
            var screen = phone.Tap("Next!");
            Assert.Contains("== OtpPage", screen);
            Assert.Contains("toast: Invalid OTP", screen);
            Assert.False(Customer(phone).Verified);

            phone.Type("(entry: 1234)", code);
            Assert.Contains("== CompanyPage", phone.Tap("Next!"));
            var customer = Customer(phone);
            Assert.True(customer.Verified);
            Assert.Equal(51.2089, customer.Location.Lat);
            Assert.Equal(3.2242, customer.Location.Lng);
            Assert.Equal(1, customer.LanguageId);
        }

        [Fact]
        public void CompanyPageListsEachCompanyOnceByCategorySearchesAndKeepsFavourites()
        {
            using var phone = new Phone();
            var screen = ToCompanyPage(phone);
            Assert.Contains("Categorie: | Hairdresser", screen);
            // Kapsalon Veldstraat has two employees, so the server sends it twice.
            Assert.Single(Regex.Matches(screen, @"\(tap\) Kapsalon Veldstraat\r?\n"));

            int veldstraat;
            lock (phone.Data.Gate) veldstraat = phone.Data.Companies.Single(c => c.Name == "Kapsalon Veldstraat").Id;
            var heart = DeviceStandIn.Screen.NumberOf("(tap) Kapsalon Veldstraat") + 1;
            screen = phone.Do("tap " + heart);
            Assert.Contains("toast: Company added to your favorites.", screen);
            lock (phone.Data.Gate) Assert.Contains(phone.Data.Favourites, f => f.CompanyId == veldstraat && f.CustomerId == Customer(phone).Id);
            screen = phone.Do("tap " + heart);
            Assert.Contains("toast: Company removed from your favorites.", screen);
            lock (phone.Data.Gate) Assert.Empty(phone.Data.Favourites);

            phone.Type("(entry: Search)", "brugge");
            screen = phone.Tap("(entry: Search)");
            Assert.Contains("(tap) Kapsalon Brugge | Steenstraat Brugge", screen);
            Assert.DoesNotContain("(tap) Kapsalon Veldstraat | ", screen);

            Assert.Contains("== MainTabPage", phone.Tap("Next! 5/5"));
        }

        [Fact]
        public void SignUpReachesTheMainTabsAndTheNextStartOpensThem()
        {
            using var phone = new Phone();
            Assert.Contains("== MainTabPage", phone.SignUp());
            var screen = phone.Start();
            Assert.Contains("== MainTabPage", screen);
            Assert.DoesNotContain("== LastMinutePage", screen);
        }

        [Fact]
        public void MapViewPagePicksASearchedPlaceAsTheLocation()
        {
            using var phone = new Phone();
            phone.SignUp();
            phone.Do("tab 3");
            phone.Tap("Your Location");
            var screen = phone.Tap("Fixed Location");
            Assert.Contains("== MapViewPage", screen);
            Assert.Contains("map around (51.05430, 3.71740)", screen);

            phone.Type("(entry: Search)", "Markt");
            screen = phone.Tap("Markt, 8000 Brugge, Belgium");
            Assert.Contains("map around (51.20890, 3.22420)", screen);
            screen = phone.Tap("(button) Select");
            Assert.Contains("== SetLocationPage", screen);
            Assert.Contains("Markt 8000 Brugge, Belgium", screen);

            Assert.Contains("== MainTabPage", phone.Tap("Save"));
            var location = Customer(phone).Location;
            Assert.Equal("Markt 8000 Brugge, Belgium", location.Name);
            Assert.Equal(51.2089, location.Lat);
        }
    }
}
