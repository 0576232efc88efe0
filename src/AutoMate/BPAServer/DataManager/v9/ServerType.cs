namespace AutoMate.BPAServer.DataManager.v9
{
    /// <summary>
    /// Who a version 9 data manager works for. A migration opens the store directly (Local).
    /// </summary>
    public enum ServerType
    {
        Local
    }
}
