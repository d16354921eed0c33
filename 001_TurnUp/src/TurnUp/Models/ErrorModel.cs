namespace TurnUp.Models
{
    /// <summary>
    /// ABP error answer: error.message is shown to the user, error.details tells a booking
    /// conflict ("Reservation already Reserved").
    /// </summary>
    public class ErrorModel
    {
        public Error error { get; set; }

        public class Error
        {
            public int code { get; set; }
            public string message { get; set; }
            public object details { get; set; }
        }
    }
}
