namespace AutoMate.Constructs.v7
{
    /// <summary>
    /// A version 7 folder.
    /// </summary>
    public class FolderConstruct : AutomationConstruct
    {
        public FolderConstruct()
        {
            Type = v10.ConstructType.Folder;
        }
    }
}
