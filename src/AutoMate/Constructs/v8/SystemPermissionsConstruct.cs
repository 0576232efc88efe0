/*
 * Holds ten server-wide permission flags for one group, keyed by GroupID. Unlike
 * ItemPermissionsConstruct it names no construct. ViewReportsPermission is the only View flag with
 * no Edit counterpart. A new instance has every flag false.
 */
namespace AutoMate.Constructs.v8
{
    /// <summary>
    /// What one group (GroupID) may do server-wide in version 8.
    /// </summary>
    public class SystemPermissionsConstruct : ObjectConstruct
    {
        public SystemPermissionsConstruct()
        {
            Type = v10.ConstructType.SystemPermissions;
        }

        /// <summary>
        /// Matched by string only. Nothing in this class checks it against a group record.
        /// </summary>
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
}
