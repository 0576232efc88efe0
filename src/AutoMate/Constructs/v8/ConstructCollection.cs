using System.Collections;

namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A list of version 8 records as the version 8 data manager returns them.
    /// </summary>
    public class ConstructCollection : ArrayList
    {
    }
}
