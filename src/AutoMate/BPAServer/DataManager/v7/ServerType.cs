namespace AutoMate.BPAServer.DataManager.v7
{
    /// <summary>
    /// Who a version 7 data manager works for. A migration reads the store as a client of the
    /// server (BPAServerClient).
    /// </summary>
    public enum ServerType
    {
        BPAServerClient
    }
}
