/*
 * Checks the profile tab of a signed-up user and the pages it opens: details, avatar photo,
 * location and search radius, language, notification categories, favourites and sign-out. Profile
 * signs up and opens tab 3. ToggleRow finds switches by their screen line numbers, and Tree walks
 * the live Xamarin.Forms element tree for what the screen text does not show. Results are asserted
 * both on the rendered screen and in the server store, through phone.Customer() and phone.Data.
 * The two language tests change the process-wide App.CurrentLanguage and restore it in finally, so
 * later tests see the device's language again.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceStandIn;
using Xamarin.Forms;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>The profile tab and the settings pages it opens.</summary>
    public class ProfileTests
    {
        /// <summary>Signs up and shows the profile tab.</summary>
        static string Profile(Phone phone)
        {
            // SignUp ends on the main tabs, so the tab command below is valid.
            phone.SignUp();
            return phone.Do("tab 3");
        }

        /// <summary>The switch two lines under a list row (row, its tap area, the switch).</summary>
        static string ToggleRow(Phone phone, string text) => phone.Do("toggle " + (Screen.NumberOf("(row) " + text) + 2));

        /// <summary>
        /// Pre-order depth-first walk: it yields each element before its logical children,
        /// recursing through SelectMany.
        /// </summary>
        static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(Tree))
                yield return child;
        }

        [Fact]
        public void EditedNamesAreSavedOnTheServerAndInTheStoredUser()
        {
            using var phone = new Phone();
            Profile(phone);
            var screen = phone.Tap("Your Details");
            Assert.Contains("== UserProfilePage", screen);
            // The stored number carries the +32 country code the picker defaults to, since
            // EnterNumber never changes it.
            Assert.Contains("(entry) +32470123456", screen);
            phone.Type("(entry: First Name)", "Janneke");
            phone.Type("(entry: Last Name)", "Janssens");
            screen = phone.Tap("Save");
            Assert.Contains("alert: Info Updated Successfully", screen);
            // Both names are read back from the server's customer, so this proves the save reached
            // the server.
            Assert.Equal(("Janneke", "Janssens"), (phone.Customer().Name, phone.Customer().Lastname));
            // The success alert must be answered before the page can be left.
            phone.Do("answer Ok");
            // The profile tab shows the stored user row again when it reappears.
            screen = phone.Tap("Skip");
            Assert.Contains("Your Details | Janneke Janssens +32470123456", screen);
            // A customer the server no longer knows: the save is refused and the user is told.
            lock (phone.Data.Gate) phone.Data.Customers.Clear();
            phone.Tap("Your Details");
            // With the customer list cleared, the save fails and an alert is shown.
            Assert.Contains("alert: Alert\n  Are you sure you want to delete your ticket?", phone.Tap("Save"));
        }

        [Fact]
        public void OfflineTheProfileTabShowsTheStoredUser()
        {
            using var phone = new Phone();
            phone.SignUp();
            // GoOffline stops the server, so the tab can only show the name and number kept on the
            // device.
            phone.GoOffline();
            var screen = phone.Do("tab 3");
            Assert.Contains("Jan Peeters, +32470123456", screen);
            Assert.DoesNotContain("Sam Example", screen);
        }

        [Fact]
        public void ACapturedPhotoBecomesTheAvatar()
        {
            using var phone = new Phone();
            Profile(phone);
            var screen = phone.Tap("Edit");
            Assert.Contains("== UserProfilePicturePopUp (popup)", screen);
            // Capture returns the camera result and closes the popup.
            screen = phone.Tap("Capture");
            Assert.Contains("camera: ", screen);
            Assert.DoesNotContain("(popup)", screen);
            // The avatar's file is not in the screen text, so the Image sources are gathered from
            // the element tree; non-file sources become null.
            var avatars = Tree(Application.Current.MainPage).OfType<Image>().Select(i => (i.Source as FileImageSource)?.File);
            // The captured photo is cached under the data folder's cache subfolder.
            Assert.Contains(System.IO.Path.Combine(phone.DataFolder, "cache", "photo.png"), avatars);
        }

        [Fact]
        public void APlacePickedOnTheMapWithASmallerRadiusFiltersTheDashboard()
        {
            using var phone = new Phone();
            Profile(phone);
            phone.Tap("Your Location");
            var screen = phone.Tap("Fixed Location");
            Assert.Contains("== MapViewPage", screen);
            // Before any search, the map is centred on the same coordinates that the
            // current-location test saves, shown to five decimals.
            Assert.Contains("map around (51.05430, 3.71740)", screen);
            phone.Type("(entry: Search)", "Markt");
            // Choosing a search result re-centres the map on that place.
            screen = phone.Tap("Markt, 8000 Brugge");
            Assert.Contains("Markt 8000 Brugge, Belgium (51.20890, 3.22420)", screen);
            Assert.Contains("map around (51.20890, 3.22420)", screen);
            screen = phone.Tap("(button) Select");
            Assert.Contains("== SetLocationPage", screen);
            Assert.Contains("Fixed Location | Markt 8000 Brugge, Belgium", screen);
            // The partial text "(slider" matches the slider line whatever its label; the radius is
            // set to 10.
            phone.Pick("(slider", "10");
            screen = phone.Tap("Save");
            Assert.Contains("== MainTabPage", screen);
            var location = phone.Customer().Location;
            // The saved location holds the picked place's name and latitude and the radius of 10.
            Assert.Equal(("Markt 8000 Brugge, Belgium", 51.2089, 10), (location.Name, location.Lat, location.Radius));
            // With a Brugge centre and a radius of 10, the Brugge company is listed and the
            // company on Veldstraat is filtered out.
            screen = phone.Tap("(tap) Hairdresser");
            Assert.Contains("Kapsalon Brugge", screen);
            Assert.DoesNotContain("Kapsalon Veldstraat", screen);
        }

        [Fact]
        public void TheCurrentLocationIsSavedWithTheRadius()
        {
            using var phone = new Phone();
            Profile(phone);
            phone.Tap("Your Location");
            // The first tap opens the location page from the profile; the second picks the
            // current-location option on that page.
            var screen = phone.Tap("Your Location");
            Assert.Contains("Your Location | Gent Belgium", screen);
            phone.Pick("(slider", "25");
            phone.Tap("Save");
            var location = phone.Customer().Location;
            // The name is trimmed before comparing, so only its words are checked.
            Assert.Equal(("Gent Belgium", 51.0543, 25), (location.Name.Trim(), location.Lat, location.Radius));
            // A customer the server no longer knows: nothing is saved, the user is told and stays on the page.
            lock (phone.Data.Gate) phone.Data.Customers.Clear();
            phone.Do("tab 3");
            phone.Tap("Your Location");
            phone.Tap("Your Location");
            Assert.Contains("alert: Alert\n  Are you sure you want to delete your ticket?", phone.Tap("Save"));
            // Answering the alert leaves the user on the location page, with nothing saved.
            Assert.Contains("== SetLocationPage", phone.Do("answer Ok"));
        }

        [Fact]
        public void AChosenLanguageIsSavedAndTheTabsShowItsTexts()
        {
            // App.CurrentLanguage is shared by the whole process, so it is saved here and restored
            // in finally.
            var deviceLanguage = App.CurrentLanguage;
            try
            {
                using var phone = new Phone();
                Profile(phone);
                phone.Tap("Language");
                phone.Tap("Français");
                var screen = phone.Tap("Save");
                Assert.Contains("Catégorie", screen);
                // French is stored on the server as language id 3.
                Assert.Equal(3, phone.Customer().LanguageId);
                screen = phone.Do("tab 3");
                Assert.Contains("Langue | Français", screen);
                Assert.Contains("Se déconnecter", screen);
                // The choice is stored: a restart shows French again.
                Assert.Contains("Catégorie", phone.Start());
            }
            finally
            {
                App.CurrentLanguage = deviceLanguage;
            }
        }

        [Fact]
        public void ADeviceInFrenchNamesFrenchOnTheProfileTab()
        {
            var deviceLanguage = App.CurrentLanguage;
            try
            {
                // The language code a French device gives is lower-case.
                App.CurrentLanguage = "fr";
                using var phone = new Phone();
                phone.Start();
                // Items are addressed by step counter and by item number, because the English
                // labels are not on a French screen.
                phone.Tap("1/5");
                phone.Do("tap 5");
                phone.Tap("2/5");
                phone.Do("type 3 470123456");
                phone.Do("type 5 Jean");
                phone.Do("type 7 Dupont");
                phone.Tap("3/5");
                phone.Do("type 2 " + phone.LastSmsCode());
                phone.Tap("4/5");
                Assert.Contains("Catégorie", phone.Tap("5/5"));
                // French is never chosen on the profile, so its name there comes from the device's
                // language code.
                Assert.Contains("Langue | Français", phone.Do("tab 3"));
            }
            finally
            {
                App.CurrentLanguage = deviceLanguage;
            }
        }

        [Fact]
        public void CategorySwitchesAndSelectAllAreSavedOnTheServer()
        {
            using var phone = new Phone();
            Profile(phone);
            phone.Tap("Notifications");
            phone.Tap("Your notification preferences");
            // Answering Ok to the preferences prompt turns last-minute notifications on.
            Assert.Contains("toast: Receiving last minute notifications", phone.Do("answer Ok"));
            var screen = phone.Tap("Last Minute Services");
            Assert.Contains("== NotificationsPage", screen);
            // ToggleRow toggles the switch two items below the row, which turns the hairdresser
            // category on.
            screen = ToggleRow(phone, "Hairdresser");
            Assert.Contains("(row) Hairdresser | on", screen);
            var hairdresser = phone.Data.Categories.Single(c => c.Name.Contains("Hairdresser")).Id;
            // After one toggle, the server's Notify map holds only the hairdresser category.
            Assert.Equal(new Dictionary<int, bool> { [hairdresser] = true }, phone.Customer().Notify);
            // The Select All switch is the item right after its line.
            screen = phone.Do("toggle " + (Screen.NumberOf("Select All") + 1));
            Assert.DoesNotContain("| off", screen);
            // After Select All, every category is true in the customer's Notify map.
            Assert.All(phone.Data.Categories, c => Assert.True(phone.Customer().Notify[c.Id]));
            // Shown again from the server.
            phone.Tap("Skip");
            // Reopening the page reads the switches back from the server.
            screen = phone.Tap("Last Minute Services");
            Assert.Contains("Select All | on", screen);
            // One category turned off again: the others stay on.
            screen = ToggleRow(phone, "Hairdresser");
            Assert.Contains("Select All | off", screen);
            // Every category stays true except the hairdresser category.
            Assert.All(phone.Data.Categories, c => Assert.Equal(c.Id != hairdresser, phone.Customer().Notify[c.Id]));
            // Offline, select-all tells the user instead of crashing.
            phone.GoOffline();
            screen = phone.Do("toggle " + (Screen.NumberOf("Select All") + 1));
            Assert.Contains("alert: Alert\n  Are you sure you want to delete your ticket?", screen);
            Assert.DoesNotContain("crash:", screen);
        }

        [Fact]
        public void FavouritesAreAddedFoundRemovedAndOpened()
        {
            using var phone = new Phone();
            Profile(phone);
            phone.Tap("Notifications");
            var screen = phone.Tap("Your Favourite Companies");
            Assert.Contains("(tap) Categorie: | Beauty", screen);
            screen = phone.Search("Beauty");
            Assert.Contains("(tap) Beauty Atelier Kouter | Kouter Gent", screen);
            // The heart is numbered one after the search result's line.
            screen = phone.Do("tap " + (Screen.NumberOf("Beauty Atelier Kouter | Kouter Gent") + 1));
            Assert.Contains("toast: Company added to your favorites.", screen);
            int favourites() { lock (phone.Data.Gate) return phone.Data.Favourites.Count; }
            Assert.Equal(1, favourites());
            // The list row's heart is full now; tapping it removes the favourite.
            var heart = Screen.NumberOf("(tap) Beauty Atelier Kouter") + 1;
            // The heart now shows the full image, so a second tap removes the favourite.
            Assert.Contains($"[{heart}] (image) heart.png", screen);
            screen = phone.Do("tap " + heart);
            Assert.Contains("toast: Company removed from your favorites.", screen);
            Assert.Equal(0, favourites());
            phone.Search("Beauty");
            // A keyword that matches nothing shows the empty message and no result rows.
            screen = phone.Search("nobody-by-that-name");
            Assert.Contains("Sorry, no results found", screen);
            Assert.DoesNotContain("Beauty Atelier Kouter | Kouter Gent", screen);
            phone.Search("Beauty");
            // Tapping a result row itself, not its heart, opens the company's detail page.
            screen = phone.Tap("Beauty Atelier Kouter | Kouter Gent");
            Assert.Contains("== CompanyDetailPage", screen);
        }

        [Fact]
        public void SigningOutForgetsTheUser()
        {
            using var phone = new Phone();
            Profile(phone);
            var screen = phone.Tap("Sign out");
            Assert.Contains("== MobileNumberPage", screen);
            // A restart after sign-out opens the mobile number page, not the intro cards.
            Assert.Contains("== MobileNumberPage", phone.Start());
        }
    }
}
