namespace AutoMate.Constructs.v9
{
    /// <summary>
    /// A version 9 folder.
    /// </summary>
    public class FolderConstruct : AutomationConstruct
    {
        public FolderConstruct()
        {
            Type = v10.ConstructType.Folder;
        }
    }
}
