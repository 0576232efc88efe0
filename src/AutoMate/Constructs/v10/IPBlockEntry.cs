using System.Collections.Generic;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// One entry of the server's IP filter: an address (with subnet) or a host name.
    /// </summary>
    public class IPBlockEntry
    {
        public int BlockType { get; set; }

        public bool FilterIPAddress { get; set; }

        public bool FilterIPSubnet { get; set; }

        public string Hostname { get; set; }

        public string IPAddressString { get; set; }

        public string IPSubnetString { get; set; }
    }

    /// <summary>
    /// The server's IP filter entries with the list's own block type. Entries are added with Add
    /// and read with foreach. The class does not implement IEnumerable on purpose: XmlSerializer
    /// would then treat it as a bare collection and drop BlockListType.
    /// </summary>
    public class BlockedIPList
    {
        public BlockedIPList()
        {
            Entries = new List<IPBlockEntry>();
        }

        public int BlockListType { get; set; }

        public List<IPBlockEntry> Entries { get; set; }

        public void Add(IPBlockEntry Entry)
        {
            Entries.Add(Entry);
        }

        public List<IPBlockEntry>.Enumerator GetEnumerator()
        {
            return Entries.GetEnumerator();
        }
    }
}
