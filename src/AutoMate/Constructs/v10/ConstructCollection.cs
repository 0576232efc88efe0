using System.Collections;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A list of records as a data manager returns them.
    /// </summary>
    public class ConstructCollection : ArrayList
    {
    }
}
