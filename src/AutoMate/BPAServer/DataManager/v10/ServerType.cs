namespace AutoMate.BPAServer.DataManager.v10
{
    /// <summary>
    /// Who a version 10 data manager works for. A migration opens the store directly (Local).
    /// </summary>
    public enum ServerType
    {
        Local
    }
}
