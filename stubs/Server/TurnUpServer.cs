// Stand-in for the TurnUp backend (ABP API), Calendly/Progenda integrations and Google Places: the HTTP endpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ServerStandIn
{
    /// <summary>
    /// Serves the HTTP endpoints from one in-memory Store, loaded from a seed JSON file and
    /// registered as a singleton, so all data lives only as long as the process and every change
    /// made through a request is lost on restart. Each handler added through Get or Send runs under
    /// the store's Gate lock, so requests read and change that data one at a time. The app-service
    /// routes wrap their answers in the result/success/error envelope, while the partner and Places
    /// routes answer with unwrapped JSON.
    /// </summary>
    public static class TurnUpServer
    {
        const string App = "/api/services/app/";

        /// <summary>
        /// The server on url (a loopback address; port 0 picks a free one), with the data of seedPath (default: seed.json beside
        /// the assembly). Start it with StartAsync (or Run); BaseUrl(app) then tells the address; Data(app) gives the data.
        /// </summary>
        public static WebApplication Build(string url, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSingleton(Store.Load(seedPath ?? Path.Combine(Path.GetDirectoryName(typeof(TurnUpServer).Assembly.Location), "seed.json")));
            var app = builder.Build();
            Map(app, app.Services.GetRequiredService<Store>());
            return app;
        }

        /// <summary>The base URL the started server listens on, ending with "/".</summary>
        public static string BaseUrl(WebApplication app) => app.Urls.First().TrimEnd('/') + "/";

        public static Store Data(WebApplication app) => app.Services.GetRequiredService<Store>();

        #region wire helpers
        static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { Converters = { new WallClock() }, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Local and unspecified times go out naive ("2024-03-02T09:00:00"); UTC ones with a Z.</summary>
        class WallClock : JsonConverter<DateTime>
        {
            public override DateTime Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) => Store.ParseLocal(reader.GetString()) ?? default;
            public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) =>
                w.WriteStringValue(v.ToString(v.Kind == DateTimeKind.Utc ? "yyyy-MM-dd'T'HH:mm:ss'Z'" : "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
        }

        static IResult Abp(object result) => Results.Json(new { result, targetUrl = (string)null, success = true, error = (object)null, unAuthorizedRequest = false, __abp = true }, Json);

        static IResult AbpError(int status, string message) =>
            Results.Json(new { result = (object)null, targetUrl = (string)null, success = false, error = new { code = 0, message, details = message, validationErrors = (object)null }, unAuthorizedRequest = false, __abp = true }, Json, statusCode: status);

        static IResult NotFound(string what) => AbpError(404, what + " not found");

        /// <summary>The unwrapped answer of the Calendly and Progenda integrations.</summary>
        static IResult Partner(bool ok, string message, params (string Key, object Value)[] extra)
        {
            var d = new Dictionary<string, object> { ["isError"] = !ok, ["errorMessage"] = ok ? null : message, ["isSuccess"] = ok, ["successMessage"] = ok ? message : null, ["succesMessage"] = ok ? message : null };
            foreach (var (k, v) in extra)
                d[k] = v;
            return Results.Json(d, Json);
        }

        static string Q(HttpContext c, string key) => c.Request.Query[key].ToString();
        static int QInt(HttpContext c, string key, int fallback = 0) => int.TryParse(Q(c, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : fallback;
        static double QDbl(HttpContext c, string key) => double.TryParse(Q(c, key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        static bool QBool(HttpContext c, string key, bool fallback) => bool.TryParse(Q(c, key), out var v) ? v : fallback;
        static DateTime QDate(HttpContext c, string key, DateTime fallback) => Store.ParseLocal(Q(c, key)) ?? fallback;

        /// <summary>The JSON body, its keys matched case-insensitively.</summary>
        static async Task<JsonObject> Body(HttpContext c)
        {
            var text = await new StreamReader(c.Request.Body, Encoding.UTF8).ReadToEndAsync();
            try { return JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject ?? new JsonObject(); }
            catch (JsonException) { return new JsonObject(); }
        }

        static string BStr(JsonObject o, string key) => Store.Str(o[key]);
        static int BInt(JsonObject o, string key) => int.TryParse(BStr(o, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
        static double BDbl(JsonObject o, string key) => double.TryParse(BStr(o, key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        static bool BBool(JsonObject o, string key) => o[key] is JsonValue v && v.TryGetValue(out bool b) ? b : bool.TryParse(BStr(o, key), out var p) && p;
        static DateTime? BDate(JsonObject o, string key) => Store.ParseLocal(BStr(o, key));

        static string BaseOf(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}/";

        static void Get(WebApplication app, Store s, string path, Func<HttpContext, IResult> handler) =>
            app.MapGet(path, (HttpContext c) => { lock (s.Gate) return handler(c); });

        static void Send(WebApplication app, Store s, string verb, string path, Func<HttpContext, JsonObject, IResult> handler) =>
            app.MapMethods(path, new[] { verb }, async (HttpContext c) => { var body = await Body(c); lock (s.Gate) return handler(c, body); });
        #endregion

        #region rows
        static object AddressRow(Company c) => c.Address == null ? null : new
        {
            street = c.Address.Street, number = c.Address.Number, bus = (string)null, zipcode = c.Address.Zipcode, city = c.Address.City, lat = c.Address.Lat, @long = c.Address.Long,
            countryId = 1, createdOn = DateTime.Today, createdBy = "seed", id = c.Id
        };

        static object CategoryRow(Category k) => k == null ? null : new { id = k.Id, name = k.Name, state = k.State, mediumImage = k.MediumImage, smallImage = k.SmallImage, createdOn = DateTime.Today, createdBy = "seed" };

        static object UserRow(Customer c) => new { id = c.Id, name = c.Name, lastname = c.Lastname, phone = c.Phone, avatar = c.Avatar };

        /// <summary>The reservation columns the ABP views share (E16 reservations, E26 items).</summary>
        static Dictionary<string, object> ReservationRow(Reservation r, bool utcLastMinute)
        {
            var e = r.Employee;
            bool utc = utcLastMinute && r.LastMinuteId != 0;
            return new Dictionary<string, object>
            {
                ["treatmentId"] = r.TreatmentId, ["treatmentTitle"] = r.TreatmentTitle, ["treatmentDuration"] = r.Duration, ["companyUserTreatmentId"] = r.UserTreatmentId,
                ["companyUserId"] = e.CompanyUserId, ["userId"] = e.UserId, ["customerId"] = r.CustomerId, ["userName"] = e.Name, ["userLastName"] = e.LastName,
                ["userEmail"] = e.Email, ["userPhone"] = e.Phone, ["userRoleId"] = 2, ["companyId"] = e.Company.Id, ["companyName"] = e.Company.Name,
                ["companyAddressId"] = e.Company.Id, ["companyCategoryId"] = e.Company.CategoryId, ["companyVAT"] = e.Company.Vat,
                ["reservationId"] = r.PartnerId == 4 ? r.SyncId : r.Id, ["lastMinuteId"] = r.LastMinuteId, ["partnerId"] = r.PartnerId,
                ["reservationDate"] = r.Start.Date, ["reservationStartTime"] = utc ? r.Start.ToUniversalTime() : r.Start, ["reservationEndTime"] = utc ? r.End.ToUniversalTime() : r.End,
                ["reservationIsCancelled"] = r.Cancelled, ["reservationIsDeleted"] = r.Deleted, ["reservationIsCancelNotificationEnabled"] = r.CancelNotify, ["imageSource"] = null
            };
        }

        static Dictionary<string, object> Who(Employee e) => new()
        {
            ["companyUserId"] = e.CompanyUserId, ["userId"] = e.UserId, ["userName"] = e.Name, ["userLastName"] = e.LastName, ["companyId"] = e.Company.Id, ["companyName"] = e.Company.Name
        };

        static Dictionary<string, object> With(this Dictionary<string, object> d, object extra)
        {
            foreach (var p in extra.GetType().GetProperties())
                d[p.Name] = p.GetValue(extra);
            return d;
        }

        static object UserTreatmentRow(UserTreatment u)
        {
            var e = u.Employee; var c = e.Company; var a = c.Address;
            return Who(e).With(new
            {
                treatmentId = u.Treatment.Id.ToString(), treatmentTitle = u.Treatment.Title, userTreatmentId = u.Id, userTreatmentDuration = u.Treatment.Duration,
                numberOfSeats = u.Treatment.Seats, isGrouped = u.Treatment.Grouped, userTreatmentDate = u.Start.Date, userTreatmentStartTime = u.Start, userTreatmentEndTime = u.End,
                isReservationNotificationEnabled = true, UserEmail = e.Email, UserPhone = e.Phone, UserRoleId = 2, CompanyAddressId = c.Id, CompanyCategoryId = c.CategoryId, CompanyVAT = c.Vat,
                CompanyAddressStreet = a?.Street, CompanyAddressNumber = a?.Number ?? 0, CompanyAddressBus = (string)null, CompanyAddressZipcode = a?.Zipcode, CompanyAddressCity = a?.City,
                CompanyAddressLat = a?.Lat ?? 0, CompanyAddressLong = a?.Long ?? 0, CompanyAddressCountryId = 1
            });
        }

        /// <summary>A company as a list row (blocks, open slots, search), with its distance from the caller when a location is given.</summary>
        static double DistanceOf(Company c, double lat, double lng) => lat == 0 && lng == 0 || c.Address == null ? 0 : Math.Round(Store.Distance(lat, lng, c.Address.Lat, c.Address.Long), 2);

        static Dictionary<string, object> PlaceRow(Store s, Company c, double distance) => new()
        {
            ["companyId"] = c.Id, ["companyName"] = c.Name, ["categoryId"] = c.CategoryId, ["categoryName"] = s.Category(c.CategoryId)?.Name, ["street"] = c.Address?.Street,
            ["number"] = c.Address?.Number ?? 0, ["zipcode"] = c.Address?.Zipcode, ["city"] = c.Address?.City, ["lat"] = c.Address?.Lat ?? 0, ["long"] = c.Address?.Long ?? 0, ["distance"] = distance
        };

        static IEnumerable<(Company Company, double Distance)> Near(IEnumerable<Company> companies, double lat, double lng, int radius) =>
            companies.Select(c => (c, DistanceOf(c, lat, lng))).Where(x => lat == 0 && lng == 0 || x.Item2 <= radius).OrderBy(x => x.Item2).ThenBy(x => x.c.Id);
        #endregion

        static void Map(WebApplication app, Store s)
        {
            #region categories (E1, E2, E4)
            Get(app, s, App + "Category/GetCategories", c => Abp(s.Categories.Select(CategoryRow).ToList()));
            Get(app, s, App + "CustomerCategories/GetCustomerCategorySP", c =>
            {
                var customer = s.Customer(QInt(c, "CustomerId"));
                return Abp(s.Categories.Select(k => new
                {
                    id = customer != null && customer.Notify.ContainsKey(k.Id) ? k.Id : (int?)null, customerId = customer != null && customer.Notify.ContainsKey(k.Id) ? customer.Id : (int?)null,
                    categoryId = k.Id, categoryName = k.Name, state = k.State, smallImage = k.SmallImage, mediumImage = k.MediumImage,
                    isNoticationEnabled = customer != null && customer.Notify.TryGetValue(k.Id, out var on) && on
                }).ToList());
            });
            Send(app, s, "POST", App + "CustomerCategories/CreateCustomerCategorySP", (c, b) =>
            {
                var customer = s.Customer(BInt(b, "customerId"));
                var category = s.Category(BInt(b, "categoryId"));
                if (customer == null || category == null)
                    return NotFound("Customer or category");
                customer.Notify[category.Id] = BBool(b, "isNoticationEnabled");
                return Abp(new { id = category.Id, customerId = customer.Id, categoryId = category.Id, isNoticationEnabled = customer.Notify[category.Id] });
            });
            #endregion

            #region companies (E9, E12, E14, E16, E17)
            Get(app, s, App + "Company/GetCompanyDataById", c =>
            {
                var co = s.Company(QInt(c, "companyId"));
                if (co == null)
                    return NotFound("Company");
                int customerId = QInt(c, "customerId");
                return Abp(new
                {
                    guid = co.Guid, name = co.Name, vat = co.Vat, phone = co.Phone, email = co.Email, website = co.Website, enabled = co.Enabled, addressId = co.Id, themeId = 1,
                    categoryId = co.CategoryId, createdOn = DateTime.Today, createdBy = "seed", isCalendlyCompany = co.IsCalendly, isProgendaCompany = co.IsProgenda,
                    address = AddressRow(co), category = CategoryRow(s.Category(co.CategoryId)),
                    favoriteCompanies = s.Favourites.Where(f => f.CompanyId == co.Id && f.CustomerId == customerId).Select(f => new { companyId = f.CompanyId, customerId = f.CustomerId, id = f.Id.ToString() }).ToList(),
                    id = co.Id
                });
            });
            IResult Blocks(HttpContext c, DateTime from, DateTime to, int? categoryId, bool favourites, bool lastMinutes)
            {
                int customerId = QInt(c, "CustomerId");
                var companies = s.Companies.Where(co => co.Enabled == 1 && (categoryId == null || co.CategoryId == categoryId)
                    && (!favourites || s.Favourites.Any(f => f.CompanyId == co.Id && f.CustomerId == customerId)));
                var rows = Near(companies, QDbl(c, "Lat"), QDbl(c, "Long"), QInt(c, "Radius", int.MaxValue)).Where(x => s.Available(x.Company, from, to, lastMinutes)).ToList();
                // userId and id: the company's first open last-minute, the slot the dashboard books through the treatment popup (E37, E31).
                var items = rows.Skip(QInt(c, "SkipCount")).Take(QInt(c, "MaxResultCount", 10))
                    .Select(x => (x.Company, x.Distance, First: s.OpenLastMinutes(x.Company, from, to).OrderBy(l => l.StartsAt).FirstOrDefault()))
                    .Select(x => PlaceRow(s, x.Company, x.Distance).With(new
                    {
                        enabled = x.Company.Enabled, website = x.Company.Website, ImageSource = (string)null, ButtonText = 0, Link = (string)null, IsPromotion = "0",
                        userId = x.First?.Employee.UserId ?? 0, id = x.First?.Id ?? 0
                    })).ToList();
                var promotions = s.Promotions.Where(p => p.StartDate <= from && from <= p.EndDate).OrderBy(p => p.Position).Select(p => new
                {
                    id = p.Id, imageFileName = p.ImageFileName, position = p.Position, startDate = p.StartDate, endDate = p.EndDate, link = p.Link, eventName = p.EventName,
                    shortDescription = p.ShortDescription, location = p.Location, buttonText = p.ButtonText, isDeleted = false, createdBy = "seed", createdOn = p.StartDate
                }).ToList();
                return Abp(new { totalCount = rows.Count, items, promotions });
            }
            Get(app, s, App + "Company/GetCategoryCompaniesBlock", c =>
            {
                var from = QDate(c, "StartAt", DateTime.Now);
                return Blocks(c, from, from.AddDays(QInt(c, "NumberOfDays", 2)), int.TryParse(Q(c, "CategoryId"), out var k) ? k : (int?)null, QBool(c, "IsFavorite", false), QBool(c, "CheckLastMinutes", true));
            });
            Get(app, s, App + "Company/GetBlocksSP", c =>
            {
                var from = QDate(c, "StartAt", DateTime.Now);
                return Blocks(c, from, QDate(c, "EndAt", from.AddDays(1)), int.TryParse(Q(c, "CategoryId"), out var k) ? k : (int?)null, false, true);
            });
            Get(app, s, App + "Company/GetCompaniesWithDetails", c =>
            {
                var from = QDate(c, "StartDate", DateTime.Today).Date;
                var to = QDate(c, "EndDate", from).Date.AddDays(1);
                var employees = s.Employees.Where(e => (Q(c, "CompanyId") == "" || e.Company.Id == QInt(c, "CompanyId")) && (Q(c, "UserId") == "" || e.UserId == QInt(c, "UserId"))
                    && (Q(c, "CompanyUserId") == "" || e.CompanyUserId == Q(c, "CompanyUserId")) && (Q(c, "CompanyCategoryId") == "" || e.Company.CategoryId == QInt(c, "CompanyCategoryId"))).ToList();
                return Abp(new
                {
                    userTreatments = employees.SelectMany(e => e.Company.UserTreatments.Where(u => u.Employee == e && (!u.Treatment.Grouped || u.Start >= from && u.Start < to))).Select(UserTreatmentRow).ToList(),
                    businessHours = employees.SelectMany(e => e.Hours.Select(h => Who(e).With(new { id = e.UserId, name = e.Name, bHoursId = h.Id, bHoursDayOfWeek = h.Day, bHoursStartTime = DateTime.Today + h.Start, bHoursEndTime = DateTime.Today + h.End }))).ToList(),
                    businessHourExceptions = s.Exceptions.Where(x => employees.Contains(x.Employee) && x.From < to && x.To >= from).Select(x => Who(x.Employee).With(new
                    {
                        id = x.Employee.UserId, name = x.Employee.Name, bHoursExpId = x.Id, bHoursExpDayOfWeek = x.Day, bHoursExpStartDate = x.From, bHoursExpEndDate = x.To,
                        bHoursExpStartTime = x.From + x.Start, bHoursExpEndTime = x.From + x.End, bHoursExpIsClose = x.Close, bHoursExpIsPartialClose = x.Partial
                    })).ToList(),
                    holidays = s.Holidays.Where(h => employees.Contains(h.Employee) && h.StartAt < to && h.ExpireAt >= from).Select(h => Who(h.Employee).With(new { id = h.Employee.UserId, name = h.Description, holidaysId = h.Id, holidaysStartAt = h.StartAt, holidaysExpireAt = h.ExpireAt })).ToList(),
                    reservations = s.Reservations.Where(r => employees.Contains(r.Employee) && r.Start >= from && r.Start < to).Select(r => ReservationRow(r, false)).ToList()
                });
            });
            Get(app, s, "/api/Employee/GetEmployeesByCompanyId", c => Abp((s.Company(QInt(c, "CompanyId"))?.Employees ?? new()).Select(e => new
            {
                id = e.UserId, initials = $"{e.Name[0]}{e.LastName[0]}", name = e.Name, lastName = e.LastName, companyEmployeeId = e.CompanyEmployeeId,
                createdOn = DateTime.Today, createdBy = "seed", updatedOn = (DateTime?)null, updatedBy = (string)null, isDeleted = 0, deletionTime = (DateTime?)null, deletedBy = (string)null
            }).ToList()));
            #endregion

            #region favourites (E20, E21)
            Send(app, s, "POST", App + "FavoriteCompany/Create", (c, b) =>
            {
                int customerId = BInt(b, "customerId"), companyId = BInt(b, "companyId");
                if (s.Customer(customerId) == null || s.Company(companyId) == null)
                    return NotFound("Customer or company");
                var f = s.Favourites.FirstOrDefault(x => x.CustomerId == customerId && x.CompanyId == companyId);
                if (f == null)
                    s.Favourites.Add(f = new Favourite { Id = Guid.NewGuid(), CustomerId = customerId, CompanyId = companyId });
                return Abp(new { id = f.Id.ToString(), customerId, companyId });
            });
            Send(app, s, "DELETE", App + "FavoriteCompany/Delete", (c, b) =>
            {
                s.Favourites.RemoveAll(f => f.Id.ToString().Equals(Q(c, "Id"), StringComparison.OrdinalIgnoreCase));
                return Abp(null);
            });
            #endregion

            #region search (E36)
            Send(app, s, "POST", App + "CompanyUser/SearchCompaniesSP", (c, b) =>
            {
                var pattern = new Regex("^" + string.Concat((BStr(b, "keyword") ?? "%").Select(ch => ch == '%' ? ".*" : ch == '_' ? "." : Regex.Escape(ch.ToString()))) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                int customerId = BInt(b, "customerId");
                var rows = Near(s.Companies, BDbl(b, "lat"), BDbl(b, "long"), BInt(b, "radius"))
                    .SelectMany(x => (x.Company.Employees.Count == 0 ? new Employee[] { null } : x.Company.Employees.ToArray()).Select(e => (x.Company, x.Distance, Employee: e)))
                    .Where(x => pattern.IsMatch(x.Company.Name) || x.Employee != null && (pattern.IsMatch(x.Employee.Name) || pattern.IsMatch(x.Employee.LastName) || pattern.IsMatch(x.Employee.Name + " " + x.Employee.LastName)))
                    .ToList();
                var items = rows.Skip(BInt(b, "skipCount")).Take(b["maxResultCount"] == null ? 10 : (int)Math.Min(int.MaxValue, long.Parse(BStr(b, "maxResultCount"), CultureInfo.InvariantCulture))).Select(x =>
                {
                    var fav = s.Favourites.FirstOrDefault(f => f.CompanyId == x.Company.Id && f.CustomerId == customerId);
                    return PlaceRow(s, x.Company, x.Distance).With(new
                    {
                        userId = x.Employee?.UserId ?? 0, userName = x.Employee?.Name ?? "", lastName = x.Employee?.LastName ?? "", id = x.Employee?.CompanyEmployeeId ?? 0,
                        favoriteCompanyId = fav?.Id.ToString(), favoriteCompanyCustomerId = fav?.CustomerId ?? 0
                    });
                }).ToList();
                return Abp(new { totalCount = rows.Count, items });
            });
            #endregion

            #region reservations (E26, E29, E30, E31, E34, E35)
            Get(app, s, App + "NewReservation/GetReservationsWithDetailsSP", c =>
            {
                var customers = Q(c, "CustomerIds").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(x => int.TryParse(x, out var v) ? v : -1).ToHashSet();
                var from = QDate(c, "StartDate", DateTime.MinValue).Date;
                var rows = s.Reservations.Where(r => customers.Contains(r.CustomerId) && r.Start.Date >= from && !r.Deleted).OrderBy(r => r.Start).ToList();
                return Abp(new { totalCount = rows.Count, items = rows.Skip(QInt(c, "SkipCount")).Take(QInt(c, "MaxResultCount", 10)).Select(r => ReservationRow(r, true)).ToList() });
            });
            Send(app, s, "POST", "/api/LastMinute/TakeLastMinuteByMobile", (c, b) =>
            {
                var r = s.TakeLastMinute(BInt(b, "lastMinuteId"), BInt(b, "customerId"));
                return r == null ? NotFound("Open last-minute") : Abp(new { reservationId = r.Id, lastMinuteId = r.LastMinuteId });
            });
            Send(app, s, "POST", App + "Reservation/SetReservation", (c, b) =>
            {
                var r = s.TakeLastMinute(BInt(b, "slotId"), BInt(b, "customerId"));
                if (r == null)
                    return NotFound("Open last-minute");
                (r.TreatmentId, r.TreatmentTitle) = (BInt(b, "treatmentId").ToString(CultureInfo.InvariantCulture), BStr(b, "title"));
                return Abp(new { reservationId = r.Id, lastMinuteId = r.LastMinuteId });
            });
            Send(app, s, "POST", App + "NewReservation/Create", (c, b) =>
            {
                var date = BDate(b, "date") ?? DateTime.Today;
                var (r, error) = s.Book(BInt(b, "customerId"), BStr(b, "companyUserTreatmentId"), date, BDate(b, "startTime") ?? date, BDate(b, "endTime") ?? date);
                if (r == null)
                    return AbpError(400, error);
                r.CancelNotify = b["isCancelNotificationEnabled"] == null || BBool(b, "isCancelNotificationEnabled");
                return Abp(new { id = r.Id, date = r.Start.Date, startTime = r.Start, endTime = r.End, companyUserTreatmentId = r.UserTreatmentId, customerId = r.CustomerId, isCancelled = false });
            });
            Send(app, s, "POST", App + "NewReservation/CancelReservation", (c, b) =>
            {
                var r = s.Reservations.FirstOrDefault(x => x.Id == BStr(b, "id"));
                if (r == null)
                    return NotFound("Reservation");
                s.Cancel(r);
                return Abp(true);
            });
            Send(app, s, "POST", App + "Notification/SendLastMinCancelledSlotNotifications", (c, b) =>
            {
                var r = s.Reservations.FirstOrDefault(x => x.Id == BStr(b, "id"));
                if (r == null)
                    return NotFound("Reservation");
                var company = r.Employee.Company;
                int sent = 0;
                if (r.Cancelled)
                    foreach (var customer in s.Customers.Where(x => x.Id != r.CustomerId && x.Notify.TryGetValue(company.CategoryId, out var on) && on))
                    {
                        var line = $"push to customer {customer.Id} ({customer.FcmToken}): open_last_minute_slot_created_customer companyId={company.Id} categoryId={company.CategoryId} {r.Start:yyyy-MM-dd HH:mm}";
                        s.Pushes.Add(line);
                        Console.WriteLine(line);
                        sent++;
                    }
                return Abp(sent);
            });
            #endregion

            #region treatments, slots, last-minutes (E37, E39, E42, E44, E47)
            Get(app, s, App + "Treatment/GetTreatments", c => Abp(s.Companies.SelectMany(co => co.UserTreatments)
                .Where(u => !u.Treatment.Grouped && u.Employee.UserId == QInt(c, "UserId"))
                .Select(u => new { id = u.Treatment.Id, title = u.Treatment.Title, description = $"{u.Treatment.Duration} min" }).ToList()));
            Get(app, s, App + "NewTreatment/GetGroupedTreatment", c =>
            {
                var co = s.Company(QInt(c, "companyId"));
                var sessions = (co?.UserTreatments ?? new()).Where(u => u.Treatment.Grouped && u.Treatment.Id.ToString() == Q(c, "TreatementId") && u.Start > DateTime.Now).OrderBy(u => u.Start);
                return Abp(sessions.Select(u => new
                {
                    id = u.Id, isGrouped = true, numberOfSeats = u.Treatment.Seats, date = u.Start.Date, startTime = u.Start, endTime = u.End, duration = u.Treatment.Duration,
                    isReservationNotificationEnabled = true, companyUserId = u.Employee.CompanyUserId, treatmentId = u.Treatment.Id.ToString(),
                    reservations = s.BookingsOf(u).Select(r => new
                    {
                        id = r.Id, isCancelled = false, isCancelNotificationEnabled = r.CancelNotify, date = r.Start.Date, startTime = r.Start, endTime = r.End, companyUserTreatmentId = u.Id, customerId = r.CustomerId
                    }).ToList(),
                    companyUser = new
                    {
                        id = u.Employee.CompanyUserId, userId = u.Employee.UserId, companyId = co.Id,
                        user = new { id = u.Employee.UserId, guid = u.Employee.CompanyUserId, name = u.Employee.Name, lastname = u.Employee.LastName, email = u.Employee.Email, phone = u.Employee.Phone },
                        company = new { id = co.Id, guid = co.Guid, name = co.Name, phone = co.Phone, email = co.Email, enabled = co.Enabled, categoryId = co.CategoryId, address = AddressRow(co) }
                    }
                }).ToList());
            });
            List<Dictionary<string, object>> OpenSlotRows(HttpContext c)
            {
                var from = QDate(c, "StartsAt", DateTime.Now);
                var to = QDate(c, "ExpiresAt", from.AddDays(30));
                var companies = s.Companies.Where(co => co.Enabled == 1 && (Q(c, "CompanyId") == "" || co.Id == QInt(c, "CompanyId")) && (Q(c, "CategoryId") == "" || co.CategoryId == QInt(c, "CategoryId")));
                int id = 0;
                return Near(companies, QDbl(c, "Lat"), QDbl(c, "Long"), QInt(c, "Radius", int.MaxValue))
                    .SelectMany(x => s.OpenSlots(x.Company, from, to).Where(o => Q(c, "UserId") == "" || o.Offer.Employee.UserId == QInt(c, "UserId")).Select(o => PlaceRow(s, x.Company, x.Distance).With(new
                    {
                        treatmentId = o.Offer.TreatmentId, treatmentTitle = o.Offer.Title, userId = o.Offer.Employee.UserId, userName = o.Offer.Employee.Name,
                        startsAt = o.Start, expiresAt = o.End, distance = x.Distance.ToString(CultureInfo.InvariantCulture), id = ++id
                    }))).ToList();
            }
            Get(app, s, App + "Slot/GetAllSlotSP", c => Abp(OpenSlotRows(c)));
            Get(app, s, App + "Slot/GetSlotSP", c =>
            {
                var rows = OpenSlotRows(c);
                return Abp(new { totalCount = rows.Count, items = rows.Skip(QInt(c, "SkipCount")).Take(QInt(c, "MaxResultCount", 10)).ToList() });
            });
            Get(app, s, "/api/LastMinute/GetLastMinutesByCustomerId", c => Abp(s.OpenLastMinutes(s.Company(QInt(c, "companyId")), DateTime.MinValue, DateTime.MaxValue).OrderBy(l => l.StartsAt).Select(l => new
            {
                id = l.Id, companyEmployeeId = l.Employee.CompanyEmployeeId, companyId = l.Employee.Company.Id, startsAt = l.StartsAt.ToUniversalTime(), duration = l.Duration
            }).ToList()));
            #endregion

            #region Calendly (E22, E23, E24 and the scheduling pages)
            IResult CancelPartner(Reservation r, string what)
            {
                if (r == null)
                    return Partner(false, "Unknown " + what);
                s.Cancel(r);
                return Partner(true, what + " cancelled");
            }
            EventType EventTypeOf(int id) => s.Companies.SelectMany(co => co.EventTypes).FirstOrDefault(t => t.Id == id);
            Get(app, s, "/api/calendlyIntegration/calendlyEventTypes", c =>
            {
                var co = s.Company(QInt(c, "companyId"));
                if (co == null || !co.IsCalendly)
                    return Partner(false, "Not a Calendly company", ("eventTypes", new object[0]));
                return Partner(true, null, ("eventTypes", co.EventTypes.Select(t => new
                {
                    active = true, duration = t.Duration, name = t.Name, scheduling_url = $"{BaseOf(c)}api/calendlyIntegration/book/{t.Id}", uri = $"{BaseOf(c)}api/calendlyIntegration/event_types/{t.Id}"
                }).ToList()));
            });
            app.MapGet("/api/calendlyIntegration/book/{id:int}", (HttpContext c, int id) =>
            {
                lock (s.Gate)
                {
                    var t = EventTypeOf(id);
                    if (t == null)
                        return Results.NotFound();
                    var owner = t.Company.Employees.First();
                    var slots = s.Slots(owner, t.Duration, DateTime.Now, DateTime.Today.AddDays(5)).ToList();
                    var action = $"{BaseOf(c)}api/calendlyIntegration/book/{t.Id}/invitees/new";
                    var html = new StringBuilder($"<html><head><title>{Enc(t.Company.Name)}</title></head><body><h1>{Enc(t.Name)} ({t.Duration} min) with {Enc(owner.Name)}</h1>")
                        .Append($"<form method=\"get\" action=\"{action}\"><select name=\"start\">")
                        .AppendJoin("", slots.Select(x => $"<option value=\"{x.Start:yyyy-MM-ddTHH:mm}\">{x.Start:ddd dd/MM HH:mm}</option>")).Append("</select>")
                        .Append("<input type=\"email\" name=\"email\" placeholder=\"Your e-mail\"/><button type=\"submit\">Schedule event</button></form><ul>")
                        .AppendJoin("", slots.Select(x => $"<li><a href=\"{action}?start={x.Start:yyyy-MM-ddTHH:mm}&amp;email=\">{x.Start:ddd dd/MM HH:mm}</a></li>")).Append("</ul></body></html>");
                    return Results.Content(html.ToString(), "text/html; charset=utf-8");
                }
            });
            app.MapGet("/api/calendlyIntegration/book/{id:int}/invitees/{invitee}", (HttpContext c, int id, string invitee) =>
            {
                lock (s.Gate)
                {
                    var t = EventTypeOf(id);
                    if (t == null)
                        return Results.NotFound();
                    string email = Q(c, "email").Trim(), error = null;
                    var r = s.Reservations.FirstOrDefault(x => x.PartnerId == 1 && x.Id == invitee);
                    if (r == null && invitee == "new")
                    {
                        var start = Store.ParseLocal(Q(c, "start"));
                        if (!email.Contains('@') || start == null)
                            error = "Please give a start time and your e-mail address.";
                        else
                        {
                            r = s.Reservations.FirstOrDefault(x => x.PartnerId == 1 && x.Active && x.Start == start && x.TreatmentId == t.Id.ToString() && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
                            if (r == null)
                                (r, error) = s.ScheduleCalendly(t, start.Value, email);
                        }
                    }
                    var body = r == null ? $"<h1>Not scheduled</h1><p>{Enc(error ?? "Unknown invitee.")}</p>"
                        : $"<h1>{(r.Cancelled ? "Canceled" : "Confirmed")}</h1><p>{Enc(t.Name)} with {Enc(r.Employee.Name)}, {r.Start:dddd dd/MM/yyyy HH:mm}-{r.End:HH:mm}</p>"
                          + $"<p><a href=\"{BaseOf(c)}api/calendlyIntegration/book/{t.Id}/invitees/{r.Id}?email={Uri.EscapeDataString(r.Email)}&amp;start={r.Start:yyyy-MM-ddTHH:mm}\">A calendar invitation was sent to {Enc(r.Email)}</a></p>";
                    return Results.Content($"<html><head><title>{Enc(t.Company.Name)}</title></head><body>{body}</body></html>", "text/html; charset=utf-8");
                }
            });
            Send(app, s, "POST", "/api/calendlyIntegration/insertCalendlyReservation", (c, b) =>
            {
                string email = BStr(b, "email") ?? "";
                int companyId = BInt(b, "companyId"), customerId = BInt(b, "customerId");
                var r = s.Reservations.Where(x => x.PartnerId == 1 && x.CustomerId == 0 && x.Active && x.Employee.Company.Id == companyId && string.Equals(x.Email, email.Trim(), StringComparison.OrdinalIgnoreCase)).LastOrDefault();
                if (r == null || s.Customer(customerId) == null)
                    return Partner(false, "No scheduled Calendly event for " + email);
                r.CustomerId = customerId;
                return Partner(true, "Reservation inserted", ("reservationId", r.Id));
            });
            Send(app, s, "POST", "/api/calendlyIntegration/cancelCalendlyScheduledEvent", (c, b) =>
            {
                Console.WriteLine($"Calendly event {BStr(b, "reservationId")} cancel: {BStr(b, "reason")}");
                return CancelPartner(s.Reservations.FirstOrDefault(x => x.PartnerId == 1 && x.Id == BStr(b, "reservationId")), "Calendly event");
            });
            #endregion

            #region Progenda (E50-E53)
            Get(app, s, "/api/progendaIntegration/treatments", c =>
            {
                var co = s.Company(QInt(c, "companyId"));
                if (co == null || !co.IsProgenda)
                    return Partner(false, "Not a Progenda company", ("services", new object[0]));
                return Partner(true, null, ("services", co.Services.Select(x => new { id = x.Id, remote_id = x.Id, name = x.Name, duration = x.Duration, color = x.Color }).ToList()));
            });
            Get(app, s, "/api/progendaIntegration/initcalendarpage", c =>
            {
                var co = s.Company(QInt(c, "companyId"));
                var service = co?.Services.FirstOrDefault(x => x.Id == Q(c, "serviceId"));
                if (service == null || co.Employees.Count == 0)
                    return Partner(false, "Unknown Progenda service", ("openSlots", new object[0]));
                var owner = co.Employees[0];
                var slots = s.Slots(owner, service.Duration, DateTime.Now, DateTime.Today.AddDays(60)).Select(x => new { start = x.Start, stop = x.End, serviceId = int.Parse(service.Id) }).ToList();
                return Partner(true, null, ("openSlots", slots), ("companyName", co.Name), ("userName", owner.Name + " " + owner.LastName), ("calendarId", co.CalendarId));
            });
            Send(app, s, "POST", "/api/progendaIntegration/createReservation", (c, b) =>
            {
                var co = s.Company(BInt(b, "CompanyId"));
                var service = co?.Services.FirstOrDefault(x => x.Id == BInt(b, "ServiceId").ToString());
                var start = BDate(b, "StartTime");
                if (service == null || co.CalendarId != BInt(b, "CalendarId") || start == null || s.Customer(BInt(b, "CustomerId")) == null)
                    return Partner(false, "Unknown calendar, service or customer");
                var end = BDate(b, "EndTime") is DateTime e && e > start ? e : start.Value.AddMinutes(service.Duration);
                if (s.Busy(co.Employees[0], start.Value, end))
                    return AbpError(400, Store.AlreadyReserved);
                var r = new Reservation
                {
                    Id = Guid.NewGuid().ToString(), SyncId = "pg-" + Guid.NewGuid().ToString("N"), PartnerId = 4, CustomerId = BInt(b, "CustomerId"), Employee = co.Employees[0],
                    TreatmentId = service.Id, TreatmentTitle = service.Name, Duration = service.Duration, Start = start.Value, End = end
                };
                s.Reservations.Add(r);
                return Partner(true, "Reservation created", ("syncReservationId", r.SyncId));
            });
            Send(app, s, "POST", "/api/progendaIntegration/cancelReservation", (c, b) =>
            {
                return CancelPartner(s.Reservations.FirstOrDefault(x => x.PartnerId == 4 && x.SyncId == BStr(b, "SyncReservationId")), "Progenda reservation");
            });
            #endregion

            #region customers and app version (U1-U10)
            Send(app, s, "POST", App + "Customer/Register", (c, b) =>
            {
                var phone = Regex.Replace(BStr(b, "phone") ?? "", @"[\s\-\.\(\)]", "");
                if (phone.Length < 8)
                    return AbpError(400, "A phone number is required");
                var customer = s.Customers.FirstOrDefault(x => x.Phone == phone);
                if (customer == null)
                    s.Customers.Add(customer = new Customer { Id = s.Customers.Count + 1, Phone = phone, LanguageId = 1, CountryId = phone.StartsWith("+31") ? 2 : phone.StartsWith("+33") ? 3 : 1 });
                if (!string.IsNullOrWhiteSpace(BStr(b, "name")))
                    customer.Name = BStr(b, "name");
                if (!string.IsNullOrWhiteSpace(BStr(b, "lastname")))
                    customer.Lastname = BStr(b, "lastname");
                s.NewOtp(customer);
                var l = customer.Location;
                var countries = new[] { ("Belgium", "BE", 32), ("Netherlands", "NL", 31), ("France", "FR", 33) };
                var (cname, ccode, cphone) = countries[customer.CountryId - 1];
                return Abp(new
                {
                    id = customer.Id, otp = customer.Otp, name = customer.Name, lastname = customer.Lastname, phone = customer.Phone, avatar = customer.Avatar, complete = 1,
                    countryId = customer.CountryId, locationId = l?.Id, location = l == null ? null : new { id = l.Id, name = l.Name, lat = l.Lat, @long = l.Lng, radius = l.Radius },
                    country = new { name = cname, code = ccode, phoneCode = cphone, id = customer.CountryId }
                });
            });
            Send(app, s, "POST", App + "Customer/VerifyOTP", (c, b) =>
            {
                var customer = s.Customer(BInt(b, "CustomerId"));
                if (customer == null)
                    return NotFound("Customer");
                customer.Verified = BBool(b, "isVerified");
                return Abp(UserRow(customer));
            });
            Get(app, s, App + "Customer/GetCustomer", c => s.Customer(QInt(c, "Id")) is Customer customer ? Abp(UserRow(customer)) : NotFound("Customer"));
            Send(app, s, "PUT", App + "Customer/UpdateProfile", (c, b) =>
            {
                if (s.Customer(BInt(b, "id")) is not Customer customer)
                    return NotFound("Customer");
                (customer.Name, customer.Lastname) = (BStr(b, "name"), BStr(b, "lastname"));
                return Abp(UserRow(customer));
            });
            Send(app, s, "PUT", App + "Customer/UpdateLocation", (c, b) =>
            {
                if (s.Customer(int.TryParse(BStr(b, "CreatedBy"), out var id) ? id : -1) is not Customer customer)
                    return NotFound("Customer");
                var l = customer.Location ??= new Location { Id = s.Customers.Count(x => x.Location != null) + 1 };
                (l.Name, l.Lat, l.Lng, l.Radius) = (BStr(b, "name"), BDbl(b, "lat"), BDbl(b, "lng"), BInt(b, "radius"));
                return Abp(new { id = l.Id, name = l.Name, lat = l.Lat, lng = l.Lng, radius = l.Radius });
            });
            Send(app, s, "PUT", App + "Customer/UpdateFCMToken", (c, b) =>
            {
                if (s.Customer(BInt(b, "id")) is not Customer customer)
                    return NotFound("Customer");
                customer.FcmToken = BStr(b, "fcmRegistrationToken");
                return Abp(new { id = customer.Id, fcmRegistrationToken = customer.FcmToken });
            });
            Send(app, s, "PUT", App + "Customer/UpdateLanguage", (c, b) =>
            {
                if ((s.Customer(BInt(b, "id")) ?? s.Customer(int.TryParse(BStr(b, "CreatedBy"), out var id) ? id : -1)) is not Customer customer)
                    return NotFound("Customer");
                customer.LanguageId = BInt(b, "languageId");
                return Abp(new { id = customer.Id, languageId = customer.LanguageId });
            });
            Get(app, s, App + "AppVersion/GetLatest", c => Abp(new { id = 1, version = s.AppVersion, updates = (string)null, createdOn = DateTime.Today, createdBy = "seed" }));
            object LinkRow(Customer customer) => customer?.AppVersion == null ? null : new { id = customer.Id, customerId = customer.Id, appVersion = customer.AppVersion, version = customer.AppVersion };
            Get(app, s, App + "CustomerAppVersion/GetByCustomerId", c => Abp(LinkRow(s.Customer(QInt(c, "CustomerId")))));
            Send(app, s, "POST", App + "CustomerAppVersion/Create", (c, b) =>
            {
                if (s.Customer(BInt(b, "CustomerId")) is not Customer customer)
                    return NotFound("Customer");
                customer.AppVersion = BStr(b, "AppVersion");
                return Abp(LinkRow(customer));
            });
            #endregion

            #region Google Places (G1, G2)
            // The real Google Places Autocomplete service refuses a request without a valid key
            // parameter with status REQUEST_DENIED; this stub reads only input and ignores key and
            // every other query parameter, so it answers any caller.
            app.MapGet("/maps/api/place/autocomplete/json", (HttpContext c) =>
            {
                var input = Q(c, "input").Trim();
                // Unlike the real service, which predicts from Google's own place data, this stub
                // only keeps seeded places whose description contains every space-separated word
                // of the input, ignoring case. For example, an input of "main 12" matches a
                // description holding both "Main" and "12" in any order, and an empty input gives
                // ZERO_RESULTS.
                var hits = input == "" ? new List<Place>() : s.Places.Where(p => input.Split(' ', StringSplitOptions.RemoveEmptyEntries).All(w => p.Description.Contains(w, StringComparison.OrdinalIgnoreCase))).ToList();
                return Results.Json(new
                {
                    status = hits.Count == 0 ? "ZERO_RESULTS" : "OK",
                    predictions = hits.Select(p => new { description = p.Description, id = p.PlaceId, place_id = p.PlaceId, reference = p.PlaceId, structured_formatting = new { main_text = p.Main, secondary_text = p.Secondary } }).ToList()
                }, Json);
            });
            // The real Place Details service also requires a key and shapes its answer by the
            // fields parameter; this stub ignores both and always returns just place_id, name,
            // formatted_address and geometry.location for a seeded place.
            app.MapGet("/maps/api/place/details/json", (HttpContext c) =>
            {
                var p = s.Places.FirstOrDefault(x => x.PlaceId == Q(c, "place_id"));
                return p == null ? Results.Json(new { status = "NOT_FOUND" }, Json)
                    : Results.Json(new { status = "OK", result = new { place_id = p.PlaceId, name = p.Main, formatted_address = p.Description, geometry = new { location = new { lat = p.Lat, lng = p.Lng } } } }, Json);
            });
            #endregion
        }

        static string Enc(string text) => WebUtility.HtmlEncode(text);
    }
}
