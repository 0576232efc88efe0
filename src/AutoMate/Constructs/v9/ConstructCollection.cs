using System.Collections;

namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A list of version 9 records as the version 9 data manager returns them.
    /// </summary>
    public class ConstructCollection : ArrayList
    {
    }
}
