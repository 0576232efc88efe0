/*
 * Three permission records for a user group, each keyed by GroupID: rights on one construct,
 * server-wide rights, and API rights. Each constructor sets Type after the base ObjectConstruct
 * constructor has given the record a fresh braced GUID, so a new record already has both an ID and
 * its kind.
 */
namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// What one group (GroupID) may do with one construct (ConstructID). Every property whose name
    /// ends in "Permission" is a bool flag.
    /// </summary>
    public class ItemPermissionsConstruct : ObjectConstruct
    {
        /// <summary>
        /// Every flag starts false, so a new record grants the group nothing on ConstructID until
        /// the caller sets the flags one by one.
        /// </summary>
        public ItemPermissionsConstruct()
        {
            Type = ConstructType.ItemPermissions;
        }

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

    /// <summary>
    /// What one group (GroupID) may do server-wide.
    /// </summary>
    public class SystemPermissionsConstruct : ObjectConstruct
    {
        /// <summary>
        /// As with item permissions, all ten flags start false; this record holds no ConstructID,
        /// since it covers the whole server.
        /// </summary>
        public SystemPermissionsConstruct()
        {
            Type = ConstructType.SystemPermissions;
        }

        public string GroupID { get; set; }

        public bool DeployPermission { get; set; }

        public bool EditDefaultPropertiesPermission { get; set; }

        public bool EditLicensingPermission { get; set; }

        public bool EditPreferencesPermission { get; set; }

        public bool EditServerSettingsPermission { get; set; }

        public bool ViewDefaultPropertiesPermission { get; set; }

        public bool ViewLicensingPermission { get; set; }

        public bool ViewPreferencesPermission { get; set; }

        public bool ViewReportsPermission { get; set; }

        public bool ViewServerSettingsPermission { get; set; }
    }

    /// <summary>
    /// The API rights of one group (GroupID).
    /// </summary>
    public class ApiPermissionsConstruct : ObjectConstruct
    {
        /// <summary>
        /// Only GroupID is carried here; this type declares no right flags at all.
        /// </summary>
        public ApiPermissionsConstruct()
        {
            Type = ConstructType.ApiPermissions;
        }

        public string GroupID { get; set; }
    }
}
