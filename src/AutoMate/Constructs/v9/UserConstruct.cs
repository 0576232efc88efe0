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
            // The 9 to 10 conversion reads CipherPassword without a null
            // check, so a new record starts with empty text.
            CipherPassword = string.Empty;
        }

        public string Username { get; set; }

        public string CipherPassword { get; set; }

        public string Role { get; set; }
    }
}
