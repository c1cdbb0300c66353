/*
 * Credentials payload holding user name, password and gesture as strings.
 */
namespace PelveNix.Mobile.Cloud.Messages
{
    public class LoginMessage
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Gesture { get; set; }
    }
}
