/*
 * Pairs one group with one construct, by ID strings, and holds eleven independent permission flags
 * between them. A new instance has Type set to ItemPermissions, both IDs null and every flag false
 * until a caller sets them.
 */
namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// What one group (GroupID) may do with one construct (ConstructID) in version 8.
    /// </summary>
    public class ItemPermissionsConstruct : ObjectConstruct
    {
        public ItemPermissionsConstruct()
        {
            // Runs after the ObjectConstruct constructor has already given the record a fresh
            // braced GUID, so a new instance has both an ID and a kind.
            Type = v10.ConstructType.ItemPermissions;
        }

        /// <summary>
        /// A plain string reference. Nothing here checks that it names an existing construct, or
        /// that GroupID names an existing group.
        /// </summary>
        public string ConstructID { get; set; }

        public string GroupID { get; set; }

        public bool CreatePermission { get; set; }

        public bool ReadPermission { get; set; }

        public bool EditPermission { get; set; }

        public bool DeletePermission { get; set; }

        public bool MovePermission { get; set; }

        public bool EnablePermission { get; set; }

        public bool RunPermission { get; set; }

        public bool StopPermission { get; set; }

        public bool ImportPermission { get; set; }

        public bool ExportPermission { get; set; }

        public bool StagingPermission { get; set; }
    }
}
