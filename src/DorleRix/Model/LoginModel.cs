/*
 * Holds a user name and password as plain strings that can be read and set.
 */
namespace DorleRix.Model
{
    public class LoginModel
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
