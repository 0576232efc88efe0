namespace AutoMate.BPAServer.DataManager.v8
{
    /// <summary>
    /// Who a version 8 data manager works for. A migration opens the store directly (Local).
    /// </summary>
    public enum ServerType
    {
        Local
    }
}
