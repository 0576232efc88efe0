namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// A folder holding tasks, conditions, processes, workflows or other folders.
    /// </summary>
    public class FolderConstruct : AutomationConstruct
    {
        public FolderConstruct()
        {
            Type = ConstructType.Folder;
        }
    }
}
