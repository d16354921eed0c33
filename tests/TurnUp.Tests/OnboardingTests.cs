/*
 * Walks a fresh install through its first launch, from the intro cards past the consent page, the
 * mobile number and SMS code, and the company list to the main tabs. It taps and types by
 * on-screen text and asserts on the rendered screen text. Each test builds its own Phone, so it
 * gets a new server store and data folder. It reaches its starting page through the Phone's
 * ToGdpr, ToMobileNumber, ToOtp and ToCompanyPage helpers, each of which first runs the one before
 * it. What the app sent is checked in phone.Data, always read under its Gate lock because the
 * server's threads use the same store.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>Issue 7: the first launch, from the intro cards through GDPR, the mobile number, the code and the favourites to the main tabs.</summary>
    public class OnboardingTests
    {
        [Fact]
        public void FirstLaunchShowsTheIntroCardsThenGdpr()
        {
            using var phone = new Phone();
            var screen = phone.Start();
            Assert.Contains("== LastMinutePage", screen);
            Assert.Contains("Last minutes", screen);
            // The "1/5" counter beside Next shows the first of the five onboarding steps; the
            // consent page below shows "2/5".
            Assert.Contains("Next! 1/5", screen);
            // Tap matches the first line holding the text, so "(tap) 2" is the second card
            // indicator; switching cards changes the card's text but stays on the same page.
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
            phone.ToGdpr();
            // Next is pressed before the consent radio is checked, so the page stays and shows the
            // error.
            var screen = phone.Tap("Next!");
            Assert.Contains("== GdprPage", screen);
            Assert.Contains("You must accept the GDPR", screen);

            // Both ways back are checked, the back-button image and the device's back command, and
            // each returns to the consent page.
            Assert.Contains("== TermsWebView", phone.Tap("(link) Terms & Conditions"));
            Assert.Contains("== GdprPage", phone.Tap("backbtn.png"));
            Assert.Contains("== PrivacyPolicyWebView", phone.Tap("(link) \"TurnUp's privacy"));
            Assert.Contains("== GdprPage", phone.Do("back"));
            // This line opens an external url instead of a page.
            Assert.Contains("url: https://www.onboarding.example/", phone.Tap("I have read & agree"));

            Assert.Contains("(radio on)", phone.Tap("I agree to TurnUp processing"));
            Assert.Contains("== MobileNumberPage", phone.Tap("Next!"));
        }

        [Fact]
        public void MobileNumberRefusesAnEmptyOrMalformedNumberAndRegisters()
        {
            using var phone = new Phone();
            phone.ToMobileNumber();
            // With all three fields empty, one press reports all three missing values at once.
            var screen = phone.Tap("Next!");
            Assert.Contains("Enter Phone No", screen);
            Assert.Contains("Enter Firstname", screen);
            Assert.Contains("Enter Lastname", screen);

            // Pick finds the picker by its current value +32 and selects +31, which is then
            // prefixed to the number.
            Assert.Contains("(picker) +31", phone.Pick("(picker) +32", "+31"));
            // A five-digit number is refused with a toast, and no customer is created on the
            // server.
            phone.Type("(entry: Mobile no)", "12345");
            phone.Type("(entry: Firstname)", "Jan");
            phone.Type("(entry: Enter Your Lastname)", "Peeters");
            screen = phone.Tap("Next!");
            Assert.Contains("== MobileNumberPage", screen);
            Assert.Contains("toast: Please Provide Valid Mobile Number with country code", screen);
            lock (phone.Data.Gate) Assert.Empty(phone.Data.Customers);

            phone.Type("(entry: Mobile no)", "612345678");
            Assert.Contains("== OtpPage", phone.Tap("Next!"));
            // The stored number is the picked country code followed by the typed digits.
            Assert.Equal("+31612345678", phone.Customer().Phone);
            lock (phone.Data.Gate) Assert.StartsWith("SMS to +31612345678: ", phone.Data.Sms.Last());
        }

        [Fact]
        public void OtpRefusesAWrongCodeAndTheRightOneSignsInWithTheDevicesPlace()
        {
            using var phone = new Phone();
            // This is set after the Phone is built, because the constructor clears
            // TURNUP_LOCATION; sign-in then stores this place on the customer.
            Environment.SetEnvironmentVariable("TURNUP_LOCATION", "51.2089,3.2242");
            phone.ToOtp();
            var code = phone.LastSmsCode();
            // The wrong code is 1111, or 2222 when the real code is 1111, so it never equals the
            // code that was sent.
            phone.Type("(entry: 1234)", code == "1111" ? "2222" : "1111");
            var screen = phone.Tap("Next!");
            Assert.Contains("== OtpPage", screen);
            Assert.Contains("toast: Invalid OTP", screen);
            Assert.False(phone.Customer().Verified);

            phone.Type("(entry: 1234)", code);
            Assert.Contains("== CompanyPage", phone.Tap("Next!"));
            var customer = phone.Customer();
            Assert.True(customer.Verified);
            Assert.Equal(51.2089, customer.Location.Lat);
            Assert.Equal(3.2242, customer.Location.Lng);
            Assert.Equal(1, customer.LanguageId);
        }

        [Fact]
        public void CompanyPageListsEachCompanyOnceByCategorySearchesAndKeepsFavourites()
        {
            using var phone = new Phone();
            var screen = phone.ToCompanyPage();
            Assert.Contains("Categorie: | Hairdresser", screen);
            // Kapsalon Veldstraat has two employees, so the server sends it twice.
            Assert.Single(Regex.Matches(screen, @"\(tap\) Kapsalon Veldstraat\r?\n"));

            int veldstraat;
            lock (phone.Data.Gate) veldstraat = phone.Data.Companies.Single(c => c.Name == "Kapsalon Veldstraat").Id;
            // The heart is the item numbered right after the company's tap line; tapping it twice
            // adds and then removes the favourite.
            var heart = DeviceStandIn.Screen.NumberOf("(tap) Kapsalon Veldstraat") + 1;
            screen = phone.Do("tap " + heart);
            Assert.Contains("toast: Company added to your favorites.", screen);
            lock (phone.Data.Gate) Assert.Contains(phone.Data.Favourites, f => f.CompanyId == veldstraat && f.CustomerId == phone.Customer().Id);
            screen = phone.Do("tap " + heart);
            Assert.Contains("toast: Company removed from your favorites.", screen);
            lock (phone.Data.Gate) Assert.Empty(phone.Data.Favourites);

            // Search types the keyword and taps the search entry; the lower-case "brugge" still
            // finds the company whose address reads Brugge.
            screen = phone.Search("brugge");
            Assert.Contains("(tap) Kapsalon Brugge | Steenstraat Brugge", screen);
            Assert.DoesNotContain("(tap) Kapsalon Veldstraat | ", screen);

            // The step counter "5/5" marks the last onboarding step, which leads to the main tabs.
            Assert.Contains("== MainTabPage", phone.Tap("Next! 5/5"));
        }

        [Fact]
        public void SigningInAgainKeepsTheStoredPlace()
        {
            using var phone = new Phone();
            phone.SignUp();
            // Tab 3 is the profile tab, where Sign out is.
            phone.Do("tab 3");
            phone.Tap("Sign out");
            // After signing out, the same number and the newest SMS code sign the customer in
            // again.
            phone.EnterNumber();
            phone.Type("(entry: 1234)", phone.LastSmsCode());
            var screen = phone.Tap("Next!");
            Assert.Contains("== CompanyPage", screen);
            Assert.Contains("(tap) Kapsalon Veldstraat", screen);
        }

        [Fact]
        public void SignUpReachesTheMainTabsAndTheNextStartOpensThem()
        {
            using var phone = new Phone();
            Assert.Contains("== MainTabPage", phone.SignUp());
            // A second Start on the same data folder skips the onboarding and opens the main tabs
            // directly.
            var screen = phone.Start();
            Assert.Contains("== MainTabPage", screen);
            Assert.DoesNotContain("== LastMinutePage", screen);
        }
    }
}
