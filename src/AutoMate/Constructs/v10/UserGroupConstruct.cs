using System.Collections.Generic;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A group of users (a role).
    /// </summary>
    public class UserGroupConstruct : AutomationConstruct
    {
        public UserGroupConstruct()
        {
            Type = ConstructType.Role;
            UserIDs = new List<string>();
        }

        public List<string> UserIDs { get; set; }
    }
}
