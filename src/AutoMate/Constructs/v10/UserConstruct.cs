namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A user account and the user's own folders.
    /// </summary>
    public class UserConstruct : AutomationConstruct
    {
        public UserConstruct()
        {
            Type = ConstructType.User;
        }

        public string Username { get; set; }

        public string CipherPassword { get; set; }

        /// <summary>
        /// The readable password, recovered from CipherPassword during migration.
        /// </summary>
        public string Password { get; set; }

        public string Role { get; set; }

        public string ConditionFolderID { get; set; }

        public string ProcessFolderID { get; set; }

        public string TaskFolderID { get; set; }

        public string WorkflowFolderID { get; set; }
    }
}
