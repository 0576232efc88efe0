using System.Collections.Generic;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 group of users (a role).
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
