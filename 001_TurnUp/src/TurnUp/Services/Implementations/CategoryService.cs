/*
 * Client for category endpoints under services/app. It reads the category list and a customer's
 * category selections with GET, updates a selection with PUT and creates one with POST. Every
 * method builds its absolute URL from Settings and sends it through the injected request provider.
 * A 404 Not Found becomes a null result and other failures reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models.CategoryModel;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    public class CategoryService : ICategory
    {
        readonly IRequestProvider _requestProvider;
        readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public CategoryService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// customerID defaults to 0, which means "no customer": the plain list URL is used and no
        /// query string is added.
        /// </summary>
        public async Task<GetCategoriesModel> GetCategories(int customerID =0)
        {
            GetCategoriesModel Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Category/GetCategories";
            if (customerID != 0)
            {
                 // Any non-zero id, negative ones included, selects the filtered form; for example
                 // 42 gives .../Category/GetCategories?CustomerId=42.
                 Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Category/GetCategories?CustomerId=" + customerID;
            }
            
            try
            {
                Response = await _requestProvider.GetAsync<GetCategoriesModel>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                // Only an HttpRequestExceptionEx carrying NotFound is caught and mapped to null;
                // every other exception propagates to the caller.
                Response = null;
            }
            return Response;
        }

        public async Task<GetCustomerCategorySP> GetCustomerCategoriesSP(int customerID)
        {
            GetCustomerCategorySP Response = null;
            // Unlike GetCategories, the CustomerId parameter is appended in every case, so passing
            // 0 sends CustomerId=0 to the server.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerCategories/GetCustomerCategorySP?CustomerId=" + customerID;
            try
            {
                Response = await _requestProvider.GetAsync<GetCustomerCategorySP>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<UpdateCustomerCategoryResponseModel> UpdateCustomerCategory(UpdateCustomerCategoryModel customerCategory)
        {
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerCategories/UpdateCustomerCategory";
            UpdateCustomerCategoryResponseModel Response;
            try
            {
                // The whole model is serialized with Newtonsoft's default settings and sent as the
                // body of a PUT, the only PUT request in this class.
                var content = new StringContent(JsonConvert.SerializeObject(customerCategory));

                Response = await _requestProvider.PutAsync<UpdateCustomerCategoryResponseModel>(Uri, content);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<Models.CustomerCategoryModel.CreateCustomerCategorySPResponseModel> CreateCustomerCategorySP(Models.CustomerCategoryModel.CreateCustomerCategorySPModel customerCategory)
        {
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerCategories/CreateCustomerCategorySP";
            Models.CustomerCategoryModel.CreateCustomerCategorySPResponseModel response;
            try
            {
                // Built like the update body, but sent as a POST to the create endpoint; the model
                // types come from the CustomerCategoryModel namespace rather than CategoryModel.
                var content = new StringContent(JsonConvert.SerializeObject(customerCategory));

                response = await _requestProvider.PostAsync<Models.CustomerCategoryModel.CreateCustomerCategorySPResponseModel>(Uri, content);
            }
            catch(HttpRequestExceptionEx ex) when (ex.HttpCode== HttpStatusCode.NotFound)
            {
                response = null;
            }
            return response;
        }
    }
}
