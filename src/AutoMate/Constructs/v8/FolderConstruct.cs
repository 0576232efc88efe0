namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// A version 8 folder.
    /// </summary>
    public class FolderConstruct : AutomationConstruct
    {
        public FolderConstruct()
        {
            Type = v10.ConstructType.Folder;
        }
    }
}
