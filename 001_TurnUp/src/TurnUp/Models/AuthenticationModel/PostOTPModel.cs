/*
 * Carries a customer id and whether that customer's one-time code was verified.
 */
namespace TurnUp.Models.AuthenticationModel
{
    public class PostOTPModel
    {
        public int CustomerId { get; set; }
        public bool isVerified { get; set; }
    }
}
