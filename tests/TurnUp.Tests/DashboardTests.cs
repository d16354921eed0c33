/*
 * Walks the main tab's dashboard through the Phone harness: the category grid, the carousel,
 * search, category lists with paging and a favourites filter, and company pages with their
 * treatment tiles. The helpers reach a company through search, add all-day hairdressers to the
 * server data so lists grow past one page, and read the view model of the page on top of the
 * navigation stack. Server data is changed under a lock on phone.Data.Gate. Tests check the screen
 * text, and where the screen can't show it, the stored favourites or a view model's fields.
 */
using System;
using System.Linq;
using ServerStandIn;
using TurnUp.ViewModels.Company;
using TurnUp.ViewModels.Slots;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>The main tab's dashboard and the category and company pages it opens.</summary>
    public class DashboardTests
    {
        /// <summary>The company page of a company found by the dashboard's search.</summary>
        static string OpenCompany(Phone phone, string name)
        {
            phone.Search(name);
            // The tap names the row the search put on screen; the result is whatever page that row
            // opens, which need not be a company page.
            return phone.Tap("(tap) " + name);
        }

        /// <summary>More hairdressers in Ghent, open every day, so that the category's list has pages.</summary>
        static void AddHairdressers(Phone phone, int count)
        {
            // All salons are built and added under one hold of the Gate lock.
            lock (phone.Data.Gate)
                for (int i = 0; i < count; i++)
                {
                    // Ids start at 100 and names run Salon A, Salon B and onward; each salon sits
                    // 0.001 degrees of latitude further north than the one before, so the distance
                    // sort orders them.
                    var company = new Company { Id = 100 + i, Name = "Salon " + (char)('A' + i), CategoryId = 1, Phone = "+32900000" + i, Email = "salon@example", Address = new Address { Street = "Kortrijksesteenweg", Number = i + 1, Zipcode = "9000", City = "Gent", Lat = 51.04 + i / 1000.0, Long = 3.71 } };
                    var employee = new Employee { UserId = 1000 + i, CompanyEmployeeId = 2000 + i, CompanyUserId = "cu-x-" + i, Name = "Kim", LastName = "Lee", Company = company };
                    // Days 1 to 7 at 00:00 to 23:55 give every weekday nearly the whole day, so
                    // the salon has free times whenever a test runs.
                    employee.Hours.AddRange(Enumerable.Range(1, 7).Select(day => new Hours { Id = "h-x-" + i + "-" + day, Day = day, Start = TimeSpan.Zero, End = new TimeSpan(23, 55, 0) }));
                    company.Employees.Add(employee);
                    // One 30-minute, one-seat treatment per salon, under user-treatment id ut-x-i,
                    // which other tests book against.
                    company.UserTreatments.Add(new UserTreatment { Id = "ut-x-" + i, Treatment = new Treatment { Id = 900 + i, Title = "Cut", Duration = 30, Seats = 1 }, Employee = employee });
                    phone.Data.Companies.Add(company);
                }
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
            // Answering the coming-soon alert leaves the user on the main tab.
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
            // Favourites of companies 1 and 6 reach the carousel only after the pull refresh
            // below.
            phone.Favourite(1);
            phone.Favourite(6);
            var screen = phone.Do("pull");
            Assert.Contains("(tap) Kapsalon Veldstraat | Hairdresser | Veldstraat 12, 9000 Gent", screen);
            screen = phone.Tap("(tap) Kapsalon Veldstraat | Hairdresser");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
            phone.Do("back");
            // Each back returns to the main tab, so every carousel row is tapped from the same
            // screen.
            Assert.Contains("== LastMinutesPage", phone.Tap("(tap) Last Minute Barbers | Last minute"));
            phone.Do("back");
            screen = phone.Tap("(tap) Gentse Feesten deals");
            Assert.Contains("== MainTabPage", screen);
            // A promotion link opens outside the app: the screen stays on the main tab and records
            // the opened url.
            Assert.Contains("url: https://events.example/gentse-feesten", screen);
        }

        [Fact]
        public void SearchListsCompaniesOnceAndEmployees()
        {
            using var phone = new Phone();
            phone.SignUp();
            // An empty search shows a toast instead of a result list.
            Assert.Contains("toast: Enter a keyword", phone.Tap("(entry: Search)"));
            var screen = phone.Search("kap");
            // Assert.Single over the screen's lines requires exactly one Kapsalon Veldstraat row.
            Assert.Single(screen.Split('\n'), line => line.Contains("(tap) Kapsalon Veldstraat | Veldstraat Gent"));
            Assert.Contains("(tap) Kapsalon Brugge | Steenstraat Brugge", screen);
            screen = phone.Search("sofie");
            // A search on an employee's name lists the employee with their company and leaves out
            // companies that don't employ them.
            Assert.Contains("(tap) Sofie Peeters | Kapsalon Veldstraat", screen);
            Assert.DoesNotContain("Kapsalon Brugge", screen);
            screen = phone.Tap("(tap) Sofie Peeters");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
            phone.Do("back");
            Assert.Contains("Sorry, no results found", phone.Search("nobody-by-that-name"));
        }

        [Fact]
        public void ADisabledCompanyOpensItsSiteOutsideTheApp()
        {
            using var phone = new Phone();
            phone.SignUp();
            var screen = OpenCompany(phone, "Bakkerij Ledeberg");
            Assert.Contains("== MainTabPage", screen);
            // A disabled company's row leads to its site url while the app stays on the main tab.
            Assert.Contains("url: https://bakkerij-ledeberg.example/", screen);
        }

        [Fact]
        public void PullToRefreshReloadsTheCarousel()
        {
            using var phone = new Phone();
            var screen = phone.SignUp();
            // A carousel row is not repeated inside itself.
            Assert.Single(screen.Split('\n'), line => line.Contains("Gentse Feesten deals | Discounts in the city centre | Korenmarkt, Gent | Add to queue"));
            // Company 3 enters the carousel only once it is favourited and the carousel is pulled.
            Assert.DoesNotContain("Yoga Studio Patershol", screen);
            phone.Favourite(3);
            Assert.Contains("(tap) Yoga Studio Patershol | Sport", phone.Do("pull"));
        }

        [Fact]
        public void CategoryListsItsOpenSlotsNearestTheStoredLocationFirst()
        {
            using var phone = new Phone();
            // Set before SignUp so this point becomes the stored location; list distances are
            // measured from it, Kapsalon Brugge at 0.2 km and Kapsalon Veldstraat at 38.9 km.
            Environment.SetEnvironmentVariable("TURNUP_LOCATION", "51.2089,3.2242");
            phone.SignUp();
            var screen = phone.Tap("(tap) Hairdresser");
            var brugge = screen.IndexOf("(tap) Kapsalon Brugge | Hairdresser | Steenstraat 5, 8000 Brugge | 0.2 | Km", StringComparison.Ordinal);
            var gent = screen.IndexOf("(tap) Kapsalon Veldstraat | Hairdresser | Veldstraat 12, 9000 Gent | 38.9 | Km", StringComparison.Ordinal);
            // Both rows must be found and Brugge's must come first; the screen is shown as the
            // failure message.
            Assert.True(brugge >= 0 && gent > brugge, screen);
            Assert.DoesNotContain("Beauty Atelier", screen);
        }

        [Fact]
        public void CategoryFiltersOnFavourites()
        {
            using var phone = new Phone();
            phone.SignUp();
            // Company 8 is Kapsalon Brugge, as the favourite toggle test shows, so the Favourites
            // filter keeps it and drops Kapsalon Veldstraat.
            phone.Favourite(8);
            phone.Tap("(tap) Hairdresser");
            var screen = phone.Tap("(button) Favourites");
            Assert.Contains("(tap) Kapsalon Brugge", screen);
            Assert.DoesNotContain("Kapsalon Veldstraat", screen);
            screen = phone.Tap("(button) All");
            Assert.Contains("(tap) Kapsalon Brugge", screen);
            Assert.Contains("(tap) Kapsalon Veldstraat", screen);
        }

        [Fact]
        public void CategoryLoadsMoreSlotsOnRequest()
        {
            using var phone = new Phone();
            phone.SignUp();
            AddHairdressers(phone, 10);
            var screen = phone.Tap("(tap) Hairdresser");
            // With the ten added salons there are 12 hairdresser rows in all, and the first page
            // shows 9 of them.
            Assert.Equal(9, screen.Split('\n').Count(line => line.Contains("| Hairdresser |")));
            screen = phone.Tap("(tap) Load More...");
            // One Load More brings the other 3, Kapsalon Brugge among them; after that nothing is
            // left to load and the button disappears.
            Assert.Equal(12, screen.Split('\n').Count(line => line.Contains("| Hairdresser |")));
            Assert.Contains("(tap) Kapsalon Brugge", screen);
            Assert.DoesNotContain("Load More...", phone.Tap("(tap) Load More..."));
        }

        [Fact]
        public void CategoryLoadsMoreFavouritesAndKeepsThemOnAReload()
        {
            using var phone = new Phone();
            phone.SignUp();
            AddHairdressers(phone, 32);
            // Every added salon is a favourite; the seeded Kapsalon salons are not.
            for (int i = 0; i < 32; i++)
                phone.Favourite(100 + i);
            phone.Tap("(tap) Hairdresser");
            var screen = phone.Tap("(button) Favourites");
            // The Favourites list shows 29 rows at first, and Load More adds the last 3.
            Assert.Equal(29, screen.Split('\n').Count(line => line.Contains("| Hairdresser |")));
            screen = phone.Tap("(tap) Load More...");
            Assert.Equal(32, screen.Split('\n').Count(line => line.Contains("| Hairdresser |")));
            Assert.DoesNotContain("Kapsalon", screen);
            // A push that reloads the list must keep the Favourites filter, so no Kapsalon row
            // comes back.
            Assert.DoesNotContain("Kapsalon", phone.Do("push Notification_Key=open_last_minute_slot_created_customer"));
        }

        [Fact]
        public void TheLastMinuteListLoadsTheSlotsAfterItsPromotions()
        {
            using var phone = new Phone();
            phone.SignUp();
            // Only the added salons have slots, all of them favourites: ten on the first page, then the promotion.
            AddHairdressers(phone, 14);
            // Favourite is called while this thread holds the Gate lock.
            lock (phone.Data.Gate)
                foreach (var company in phone.Data.Companies)
                    if (company.Id < 100)
                        company.Enabled = 0;
                    else
                        phone.Favourite(company.Id);
            var screen = phone.Do("pull");
            Assert.Contains("Gentse Feesten deals", screen);
            // The Load more tap must bring in the slots after the promotion, so all 14 salons end
            // up listed.
            screen = phone.Tap("Load more");
            for (int i = 0; i < 14; i++)
                Assert.Contains("(tap) Salon " + (char)('A' + i), screen);
        }

        [Fact]
        public void CategoryOpensACompanyOrItsLastMinutes()
        {
            using var phone = new Phone();
            phone.SignUp();
            phone.Tap("(tap) Hairdresser");
            // To Company on a category row opens the company's page rather than its slots.
            var screen = phone.Tap("(tap) To Company");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);
            phone.Do("back");
            // Two backs leave the company page and the category list before the Last minute
            // category is opened.
            phone.Do("back");
            phone.Tap("(tap) Last minute");
            screen = phone.Tap("(tap) Last Minute Barbers");
            Assert.Contains("== LastMinutesPage", screen);
            Assert.Contains("Jonas Smet", screen);
        }

        [Fact]
        public void CompanyShowsItsDetailsAndOpensMapAndDialer()
        {
            using var phone = new Phone();
            phone.SignUp();
            var screen = OpenCompany(phone, "Kapsalon Veldstraat");
            // The company's id is shown in brackets before its name.
            Assert.Contains("[1] Kapsalon Veldstraat", screen);
            Assert.Contains("(tap) Hairdresser", screen);
            Assert.Contains("(tap) +3292000001", screen);
            // Tapping the address hands the map the street text together with the company's
            // coordinates.
            Assert.Contains("map: 12 Veldstraat Gent, 9000 (51.052, 3.7225)", phone.Tap("(tap) 12 Veldstraat Gent, 9000"));
            Assert.Contains("dial: +3292000001", phone.Tap("(tap) +3292000001"));
        }

        [Fact]
        public void CompanyPageReloadsWithoutCrashingWhenTheServerIsGone()
        {
            using var phone = new Phone();
            phone.SignUp();
            OpenCompany(phone, "Kapsalon Veldstraat");
            phone.Tap("(tap) * | Haircut");
            // The server goes away while the Haircut slot page is open, so the company page's
            // reload on Skip fails.
            phone.GoOffline();
            var screen = phone.Tap("(tap) Skip");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.DoesNotContain("crash:", screen);
            Assert.DoesNotContain("crash:", phone.Do("pull"));
            // The failed reloads must also leave the view model's IsBusy cleared; Shown reads it
            // from the page on top.
            Assert.False(Shown<CompanyDetailViewModel>().IsBusy);
        }

        [Fact]
        public void CompanyFavouriteToggleIsStoredOnTheServer()
        {
            using var phone = new Phone();
            phone.SignUp();
            OpenCompany(phone, "Kapsalon Brugge");
            // The empty heart means no favourite; the tap flips the image and stores a favourite
            // for this customer and company 8.
            var screen = phone.Tap("(image) heart_empty.png");
            Assert.Contains("(image) heart.png", screen);
            lock (phone.Data.Gate)
                Assert.Contains(phone.Data.Favourites, f => f.CustomerId == App.Customer_ID && f.CompanyId == 8);
            screen = phone.Tap("(image) heart.png");
            Assert.Contains("(image) heart_empty.png", screen);
            // Tapping the full heart removes the stored favourite again.
            lock (phone.Data.Gate)
                Assert.DoesNotContain(phone.Data.Favourites, f => f.CompanyId == 8);
        }

        [Fact]
        public void TreatmentTilesOpenTheirBookingFlow()
        {
            using var phone = new Phone();
            phone.SignUp();
            OpenCompany(phone, "Kapsalon Veldstraat");
            var screen = phone.Tap("(tap) * | Haircut");
            Assert.Contains("== VariableSlotsPage", screen);
            // The slot page's view model holds the treatment and company ids as strings.
            Assert.Equal(("1", "1"), (Shown<VariableSlotsPageViewModel>().treatmentId, Shown<VariableSlotsPageViewModel>().companyId));
            phone.Do("back");
            phone.Do("back");
            OpenCompany(phone, "Yoga Studio Patershol");
            screen = phone.Tap("(tap) Yoga class");
            Assert.Contains("== GroupSlotsPage", screen);
            Assert.Contains("07:30", screen);
            Assert.DoesNotContain("21:00", screen);
            phone.Do("back");
            phone.Do("back");
            OpenCompany(phone, "Mindful Coaching Gent");
            screen = phone.Tap("(tap) Coaching session");
            Assert.Contains("== CalendlySlotsPage", screen);
            // The Calendly page's address points at the booking path of the tapped event type.
            Assert.Contains("/api/calendlyIntegration/book/2", screen);
            phone.Do("back");
            phone.Do("back");
            OpenCompany(phone, "Kinepraktijk Zuid");
            Assert.Contains("== CalendarPage", phone.Tap("(tap) Sports massage"));
            var calendar = Shown<CalendarPageViewModel>();
            // serviceId is a private instance field, so it is read by reflection; the (int) cast
            // unboxes it and needs the field to be an int.
            Assert.Equal(("5", 102), (calendar.companyId, (int)typeof(CalendarPageViewModel).GetField("serviceId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(calendar)));
        }

        [Fact]
        public void AGroupTileClosesWhenItsOwnSessionsAreFull()
        {
            using var phone = new Phone();
            phone.SignUp();
            // ToList takes the sessions before any booking; each seat of each Pilates duo session
            // starting before the day after tomorrow is booked for the signed-up customer.
            lock (phone.Data.Gate)
                foreach (var session in phone.Data.Company(3).UserTreatments.Where(u => u.Treatment.Title == "Pilates duo" && u.Start < DateTime.Today.AddDays(2)).ToList())
                    for (int seat = 0; seat < session.Treatment.Seats; seat++)
                        phone.Data.Book(App.Customer_ID, session.Id, session.Start, session.Start, session.End);
            OpenCompany(phone, "Yoga Studio Patershol");
            // With its sessions full the Pilates duo tile no longer opens and the company page
            // stays on screen, while Yoga class still opens its slots.
            Assert.Contains("== CompanyDetailPage", phone.Tap("(tap) Pilates duo"));
            Assert.Contains("== GroupSlotsPage", phone.Tap("(tap) Yoga class"));
        }

        [Fact]
        public void ATileHasNoStarWhenABookingLiesInsideItsOnlyWindow()
        {
            using var phone = new Phone();
            phone.SignUp();
            AddHairdressers(phone, 1);
            var tomorrow = DateTime.Today.AddDays(1);
            lock (phone.Data.Gate)
            {
                // Keeps only tomorrow's entry: ((int)DayOfWeek + 6) % 7 + 1 maps Sunday 0 to 7 and
                // Wednesday 3 to (3+6)%7+1 = 3, with Monday as 1. The salon got one entry per day,
                // so exactly one remains.
                var hours = phone.Data.Company(100).Employees[0].Hours;
                hours.RemoveAll(h => h.Day != ((int)tomorrow.DayOfWeek + 6) % 7 + 1);
                (hours[0].Start, hours[0].End) = (new TimeSpan(10, 0, 0), new TimeSpan(10, 30, 0));
                // Tomorrow's only window is now 10:00 to 10:30, and the booking covers 10:12 to
                // 10:18 (10.2 and 10.3 hours) inside it.
                phone.Data.Book(App.Customer_ID, "ut-x-0", tomorrow, tomorrow.AddHours(10.2), tomorrow.AddHours(10.3));
            }
            // The tile is listed as (tap) Cut, without the * marker the Haircut tile carries.
            Assert.Contains("(tap) Cut", OpenCompany(phone, "Salon A"));
        }

        [Fact]
        public void CompanyBackButtonReturnsToItsCategory()
        {
            using var phone = new Phone();
            phone.SignUp();
            phone.Tap("(tap) Hairdresser");
            phone.Tap("(tap) Kapsalon Veldstraat");
            // Skip on a company page opened from a category returns to that category list, and
            // Skip there returns to the main tab.
            var screen = phone.Tap("(tap) Skip");
            Assert.Contains("== CategoryDetailPage", screen);
            Assert.Contains("(tap) Kapsalon Brugge", screen);
            Assert.Contains("== MainTabPage", phone.Tap("(tap) Skip"));
        }
    }
}
