using System.Collections.Generic;

namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 group of users (a role).
    /// </summary>
    public class UserGroupConstruct : AutomationConstruct
    {
        public UserGroupConstruct()
        {
            Type = v10.ConstructType.Role;
            UserIDs = new List<string>();
        }

        public List<string> UserIDs { get; set; }
    }
}
