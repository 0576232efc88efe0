namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 user account.
    /// </summary>
    public class UserConstruct : AutomationConstruct
    {
        public UserConstruct()
        {
            Type = v10.ConstructType.User;
        }

        public string Username { get; set; }

        public string CipherPassword { get; set; }

        public string Role { get; set; }
    }
}
