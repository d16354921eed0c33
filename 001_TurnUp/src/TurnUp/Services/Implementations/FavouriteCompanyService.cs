/*
 * Client for a customer's favourite companies. It lists favourites by customer with GET, adds one
 * with POST and removes one with DELETE. It also has a GET that queries the Create route with
 * company and customer ids. Each method builds its absolute URL from Settings, calls the injected
 * request provider and maps a 404 Not Found to a null result, letting other errors propagate.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.FavoriteCompany;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    public class FavouriteCompanyService : IFavouriteCompany
    {
        readonly IRequestProvider _requestprovider;
        readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public FavouriteCompanyService(IRequestProvider requestProvider)
        {
            _requestprovider = requestProvider;
        }

        public async Task<GetByCustomerIdOutput> GetByCustomerId(int Id)
        {
            GetByCustomerIdOutput Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/FavoriteCompany/GetByCustomerId?customerId=" + Id;

            try
            {
                // Listing favourites uses the provider's GetComapnyAsync, as the company lookups
                // in CompanyService do; the Id argument is the customer id.
                Response = await _requestprovider.GetComapnyAsync<GetByCustomerIdOutput>(Uri);

            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetCustomerCompany> GetAll(int companyId, int customerId)
        {
            GetCustomerCompany Response = null;
            // This GET targets the FavoriteCompany/Create route with CompanyId and CustomerId in
            // the query. It deserializes the reply as GetCustomerCompany, the same model that
            // CompanyService.GetCustomerCompany returns.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/FavoriteCompany/Create?CompanyId=" + companyId + "&CustomerId="+ customerId;

            try
            {
                Response = await _requestprovider.GetAsync<GetCustomerCompany>(Uri);

            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<FavouriteCompanyOutput> Create(FavouriteCompanyInput model)
        {
            FavouriteCompanyOutput Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/FavoriteCompany/Create";
            try
            {
                // The input model is serialized whole with Newtonsoft defaults and posted as the
                // body, the POST form of the Create route.
                var content = new StringContent(JsonConvert.SerializeObject(model));
                Response = await _requestprovider.PostAsync<FavouriteCompanyOutput>(Uri, content);
            }
             catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

         public async Task<DeleteOutput> Delete(string favouriteCompanyId)
        {
            DeleteOutput Response = null;
            // The id string is appended to the query as given, so "abc" yields
            // .../FavoriteCompany/Delete?Id=abc, and the request is sent with the provider's
            // DeleteAsync.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/FavoriteCompany/Delete?Id="+favouriteCompanyId;

            try
            {
                Response = await _requestprovider.DeleteAsync<DeleteOutput>(Uri);
            }
             catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }
    }
}
