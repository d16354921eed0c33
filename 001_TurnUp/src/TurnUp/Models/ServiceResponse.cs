namespace TurnUp.Models
{
    /// <summary>
    /// ABP response envelope around every services/app answer: success, error and the request
    /// flags. A call that answers only success uses it as it is.
    /// </summary>
    public class ServiceResponse
    {
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
    }

    /// <summary>
    /// ABP response envelope whose result is a T.
    /// </summary>
    public class ServiceResponse<T> : ServiceResponse
    {
        public T result { get; set; }
    }
}
