namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// Identity of an object as shown in folder listings and import conflicts: its ID, parent,
    /// name and kind.
    /// </summary>
    public class AutomationObjectInfoConstruct : ObjectConstruct
    {
        public AutomationObjectInfoConstruct()
        {
        }

        /// <summary>
        /// Takes the identity of the given construct.
        /// </summary>
        public AutomationObjectInfoConstruct(ObjectConstruct Construct)
        {
            ID = Construct.ID;
            ParentID = Construct.ParentID;
            Name = Construct.Name;
            Type = Construct.Type;
        }
    }

    /// <summary>
    /// One object of an import package compared with the store: the kind of clash, both objects,
    /// a proposed free name, and the resolution the user picked.
    /// </summary>
    public class ImportConflict
    {
        public ImportConflictType ConflictType { get; set; }

        public AutomationObjectInfoConstruct ImportedObjectInfo { get; set; }

        public AutomationObjectInfoConstruct ExistingObjectInfo { get; set; }

        public string NewName { get; set; }

        public ConflictResolutionType ResolutionType { get; set; }
    }
}
