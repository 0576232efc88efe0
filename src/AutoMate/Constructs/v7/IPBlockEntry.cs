namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// One entry of the version 7 server's IP filter: an address (with subnet) or a host
    /// name.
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
}
