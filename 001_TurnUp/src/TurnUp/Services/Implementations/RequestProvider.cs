/*
 * Sends HTTP requests to the JSON back end and turns each response into a typed object. Each
 * public verb method builds a fresh HttpClient through CreateHttpClient, which sets Accept to JSON
 * and adds an optional Bearer token. The method then adds its extra headers, sends the request and
 * passes the response to HandleResponse. Finally it deserializes the body with the shared
 * _serializerSettings on a thread-pool thread. HandleResponse logs every call to App Center
 * Analytics and throws for any non-success status, so deserialization only runs after a 2xx reply.
 * Calls share no state apart from the read-only settings and the key field.
 */
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using TurnUp.Helpers;
using TurnUp.Models;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// RequestProvider
    /// </summary>
    public class RequestProvider : IRequestProvider
    {
        /// <summary>
        /// The serializer settings
        /// </summary>
        private readonly JsonSerializerSettings _serializerSettings;
        /// <summary>
        /// The API key
        /// </summary>
        private readonly string APIKey = "YOUR_API_KEY";

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestProvider"/> class.
        /// </summary>
        public RequestProvider()
        {
            // Responses are read with camel-case naming, so a JSON key "customerId" maps to a
            // property CustomerId, and dictionary keys are camel-cased too when written with these
            // settings. Date values are normalized to UTC, and null members are skipped when
            // serializing.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver
                {
                    NamingStrategy = new CamelCaseNamingStrategy
                    {
                        ProcessDictionaryKeys = true
                    },
                },
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore
            };
            // Enums are written as their member names rather than numbers, and named values in a
            // response are parsed back into the enum. A name the enum lacks makes deserialization
            // throw.
            _serializerSettings.Converters.Add(new StringEnumConverter());
        }

        /// <summary>
        /// Gets the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="token">The token.</param>
        /// <returns>Task&lt;TResult&gt;.</returns>
        public async Task<TResult> GetAsync<TResult>(string uri, string token = "")
        {
            // Each call gets its own HttpClient, so the "APIKey" header added next cannot pile up
            // across requests. An empty token leaves the Authorization header out.
            HttpClient httpClient = CreateHttpClient(token);
            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            HttpResponseMessage response = await httpClient.GetAsync(uri);

            string header = GlobalSetting.APIKey;
            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            // HandleResponse throws for any non-2xx status, so the read and deserialization below
            // only run on success. A 404 surfaces as HttpRequestExceptionEx, which the services
            // below turn into a null result.
            await HandleResponse(response);

            // HandleResponse has already read the body once. HttpClient buffers the response
            // content by default, so this second read returns the same text.
            string serialized = await response.Content.ReadAsStringAsync();


            // Deserialization runs on a thread-pool thread, so large payloads do not block the
            // caller's thread. Malformed JSON makes the awaited task throw.
            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// Gets the comapny asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="token">The token.</param>
        /// <returns>Task&lt;TResult&gt;.</returns>
        public async Task<TResult> GetComapnyAsync<TResult>(string uri, string token = "")
        {
            // Follows the same flow as GetAsync: fresh client, "APIKey" header, send, status
            // check, deserialize. No GUID-valued header is added in this method.
            HttpClient httpClient = CreateHttpClient(token);
            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            HttpResponseMessage response = await httpClient.GetAsync(uri);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// Posts the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">The data.</param>
        /// <param name="token">The token.</param>
        /// <param name="header">The header.</param>
        /// <returns>Task&lt;TResult&gt;.</returns>
        public async Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "", string header = "")
        {
            // When the optional header is non-empty, it becomes a header name on this client with
            // a fresh GUID as its value (see AddHeaderParameter).
            HttpClient httpClient = CreateHttpClient(token);

            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            // The body uses JsonConvert's default settings, not _serializerSettings. The
            // constructor's camel-case, UTC and null-skipping rules therefore govern how responses
            // are read, not how this body is written.
            var content = new StringContent(JsonConvert.SerializeObject(data));
            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            // Content type is set on the content rather than the client because Content-Type is a
            // body header. HttpClient rejects it among DefaultRequestHeaders.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = await httpClient.PostAsync(uri, content);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// Posts the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="stringContent">Content of the string.</param>
        /// <param name="token">The token.</param>
        /// <param name="header">The header.</param>
        /// <returns></returns>
        public async Task<TResult> PostAsync<TResult>(string uri, StringContent stringContent, string token = "", string header = "")
        {
            // Only the token and the "APIKey" header are applied here. The caller's StringContent
            // is sent as given, apart from its content type.
            HttpClient httpClient = CreateHttpClient(token);

            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            // This overwrites any content type the caller set, mutating the caller's StringContent
            // in place, so the body is labelled application/json.
            stringContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = await httpClient.PostAsync(uri, stringContent);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// Posts the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">The data.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="clientSecret">The client secret.</param>
        /// <returns></returns>
        public async Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret)
        {
            // Client credentials take the place of a token, so the client is built without a
            // Bearer header. Basic authentication is added only when both clientId and
            // clientSecret contain non-whitespace text; otherwise the request goes out with no
            // Authorization header.
            HttpClient httpClient = CreateHttpClient(string.Empty);

            if (!string.IsNullOrWhiteSpace(clientId) && !string.IsNullOrWhiteSpace(clientSecret))
            {
                AddBasicAuthenticationHeader(httpClient, clientId, clientSecret);
            }

            StringContent content = new StringContent(data);
            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            // The data string is sent as the form body exactly as given. The caller must therefore
            // supply it already form-encoded, such as "a=1&b=2".
            content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");

            HttpResponseMessage response = await httpClient.PostAsync(uri, content);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// Puts the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="data">The data.</param>
        /// <param name="token">The token.</param>
        /// <param name="header">The header.</param>
        /// <returns></returns>
        public async Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "")
        {
            // Mirrors the object-body PostAsync except that the request goes out as PUT. The body
            // again uses JsonConvert's default settings.
            HttpClient httpClient = CreateHttpClient(token);

            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            var content = new StringContent(JsonConvert.SerializeObject(data));
            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = await httpClient.PutAsync(uri, content);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }


        /// <summary>
        /// Puts the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="stringContent">Content of the string.</param>
        /// <param name="token">The token.</param>
        /// <param name="header">The header.</param>
        /// <returns></returns>
        public async Task<TResult> PutAsync<TResult>(string uri, StringContent stringContent, string token = "", string header = "")
        {
            // Mirrors the StringContent PostAsync, but here a non-empty header argument is applied
            // through AddHeaderParameter before sending.
            HttpClient httpClient = CreateHttpClient(token);

            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            httpClient.DefaultRequestHeaders.Add("APIKey", APIKey);
            stringContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = await httpClient.PutAsync(uri, stringContent);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }
        /// <summary>
        /// Deletes the asynchronous.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public async Task<TResult> DeleteAsync<TResult>(string uri, string token = "")
        {
            // This verb sends no "APIKey" header. When GlobalSetting.APIKey is non-empty, a header
            // with that name and a fresh GUID value is added before the request goes out.
            HttpClient httpClient = CreateHttpClient(token);

            string header = GlobalSetting.APIKey;
            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            // DELETE carries no body, so HandleResponse logs an empty Input_Parameters value.
            HttpResponseMessage response = await httpClient.DeleteAsync(uri);

            await HandleResponse(response);

            string serialized = await response.Content.ReadAsStringAsync();

            return await Task.Run(() =>
                JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        /// <summary>
        /// Creates the HTTP client.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>HttpClient.</returns>
        private HttpClient CreateHttpClient(string token = "")
        {
            // Every client asks for JSON through the Accept header. For token "abc" the request
            // carries "Authorization: Bearer abc"; an empty or null token leaves Authorization
            // unset.
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (!string.IsNullOrEmpty(token))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            return httpClient;
        }

        /// <summary>
        /// Creates the HTTP client.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="second_token">The second token.</param>
        /// <returns></returns>
        private HttpClient CreateHttpClientCompany(string token = "", string second_token = "")
        {
            // Builds a client exactly as CreateHttpClient does. second_token has no effect on the
            // headers.
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (!string.IsNullOrEmpty(token))
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return httpClient;
        }

        /// <summary>
        /// Adds the header parameter.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="parameter">The parameter.</param>
        private void AddHeaderParameter(HttpClient httpClient, string parameter)
        {
            // Both guards make the helper a no-op for a null client or an empty header name, so
            // callers can pass values through unchecked.
            if (httpClient == null)
                return;

            if (string.IsNullOrEmpty(parameter))
                return;

            // The header's name is the parameter and its value is a new random GUID, so each
            // request carries a different value. An invalid header name makes Add throw.
            httpClient.DefaultRequestHeaders.Add(parameter, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Adds the basic authentication header.
        /// </summary>
        /// <param name="httpClient">The HTTP client.</param>
        /// <param name="clientId">The client identifier.</param>
        /// <param name="clientSecret">The client secret.</param>
        private void AddBasicAuthenticationHeader(HttpClient httpClient, string clientId, string clientSecret)
        {
            // Repeats the caller's checks, so the helper is a no-op for a null client or blank
            // credentials.
            if (httpClient == null)
                return;

            if (string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(clientSecret))
                return;

            // Replaces any Authorization value already on the client, such as a Bearer token set
            // by CreateHttpClient.
            httpClient.DefaultRequestHeaders.Authorization = new BasicAuthenticationHeaderValue(clientId, clientSecret);
        }

        /// <summary>
        /// Handles the response asynchronous.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        /// <exception cref="HttpRequestExceptionEx"></exception>
        private async Task HandleResponse(HttpResponseMessage response)
        {
            // The response body is read up front because both paths log it and the failure path
            // also parses it for an error message.
            string code = Convert.ToString(response.StatusCode);
            var content = await response.Content.ReadAsStringAsync();
            var queryLength = response.RequestMessage.RequestUri.Query.Length;
            var URI = "";
            var input = "";
            var QueryURI = "";
            if (!response.IsSuccessStatusCode)
            {
                // GET and DELETE requests have no content, so input stays empty. For POST and PUT,
                // the sent body is read back synchronously through Result so it can be logged with
                // the response.
                if (response.RequestMessage.Content != null)
                {
                    Task<string> req = response.RequestMessage.Content.ReadAsStringAsync();
                    if (req != null)
                    {
                        input = req.Result;
                    }
                }

                URI = response.RequestMessage.RequestUri != null ? response.RequestMessage.RequestUri.AbsoluteUri : "";
                QueryURI = response.RequestMessage.RequestUri != null ? response.RequestMessage.RequestUri.Query : "";
                // Splitting on '&' keeps the leading '?' on the first piece. For example,
                // "?CustomerId=7&SkipCount=0" yields param1 "?CustomerId=7" and param2
                // "SkipCount=0", and an empty query still yields one empty param1.
                var param = QueryURI.Split('&');

                // The fixed keys never clash with the numbered paramN keys added below, so
                // Dictionary.Add cannot throw on a duplicate.
                var dict = new Dictionary<string, string>(){
                    { "Status_Code", response.StatusCode.ToString()},
                    { "Content", content},
                    { "Version", DeviceInfo.VersionString},
                    { "Name", DeviceInfo.Name},
                    { "URI", URI},
                    { "Input_Parameters", input},
                    {"Query_URI", QueryURI }};

                for (int i = 0; i < param.Length; i++)
                {
                    dict.Add("param" + (i + 1).ToString(), param[i]);
                }


                // Failed calls are logged under "Handle_Response", successful ones under
                // "Success_Response", with the same property set.
                Analytics.TrackEvent("Handle_Response", dict);

                // The raw body is the fallback message; the try block only replaces it when the
                // body parses as an ErrorModel.
                var returnError = content;
                try
                {
                    var errorModel = JsonConvert.DeserializeObject<ErrorModel>(content);
                    if (errorModel != null)
                    {
                        // Details text containing "Reservation already Reserved" is reduced to
                        // exactly that phrase; otherwise the server's error message is used. If
                        // the body is not JSON, or error or details is null, the exception is
                        // swallowed and the raw body remains the message.
                        if (errorModel.error.details.ToString().Contains("Reservation already Reserved"))
                        {
                            returnError = "Reservation already Reserved";
                        }
                        else
                        {
                            returnError = errorModel.error.message;
                        }
                    }
                }
                catch { }
                // Statuses 401, 403, 500 and 503 throw a plain Exception carrying only the
                // message, so the services' filters on HttpRequestExceptionEx do not catch them.
                // Every other failure, such as 400 or 404, throws HttpRequestExceptionEx with the
                // status code.
                if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.InternalServerError || response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    throw new Exception(returnError);
                }

                throw new HttpRequestExceptionEx(response.StatusCode, returnError);
            }
            else
            {
                // The success path builds the same property set as the failure path, including the
                // request body read back through Result.
                if (response.RequestMessage.Content != null)
                {
                    Task<string> req = response.RequestMessage.Content.ReadAsStringAsync();
                    if (req != null)
                    {
                        input = req.Result;
                    }
                }

                URI = response.RequestMessage.RequestUri != null ? response.RequestMessage.RequestUri.AbsoluteUri : "";
                QueryURI = response.RequestMessage.RequestUri != null ? response.RequestMessage.RequestUri.Query : "";
                var param = QueryURI.Split('&');

                var dict = new Dictionary<string, string>(){
                    { "Status_Code", response.StatusCode.ToString()},
                    { "Content", content},
                    { "Version", DeviceInfo.VersionString},
                    { "Name", DeviceInfo.Name},
                    { "URI", URI},
                    { "Input_Parameters", input},
                    {"Query_URI", QueryURI }};

                for (int i = 0; i < param.Length; i++)
                {
                    dict.Add("param" + (i + 1).ToString(), param[i]);
                }


                Analytics.TrackEvent("Success_Response", dict);
            }
        }
    }
}
