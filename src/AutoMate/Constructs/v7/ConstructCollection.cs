using System.Collections;

namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A list of version 7 records as the version 7 data manager returns them.
    /// </summary>
    public class ConstructCollection : ArrayList
    {
    }
}
