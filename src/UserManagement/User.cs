namespace Zenranix.Modeler.UserManagement
{
    /// <summary>A signed-in platform user and the password the online services are called with.</summary>
    public class User
    {
        public User(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; private set; }
        public string Password { get; private set; }
    }
}
