/*
 * Declares what an export routine needs from the data store: a permission check for a user's
 * operation on a construct, lookup of a root folder ID, and a listing of a folder's object infos.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

using AutoMate.Constructs.v10;
using AutoMate.BPAServer.DataManager.v10;
using MySql.Data.MySqlClient;
using Oracle.ManagedDataAccess.Client;
using AutoMate.BPAServer.DataManager;

namespace AutoMate.BPAServer.Migration.v10
{
    public interface IExportHelper
    {
        bool ValidateOperation(ObjectConstruct Construct, string UserID, ItemPermissionType Operation);

        /// <summary>
        /// The argument is a parent folder ID, not the folder's own ID.
        /// </summary>
        string FindRootFolderID(string FolderParentID);

        List<AutomationObjectInfoConstruct> GetObjectInfosOfFolderContents(string FolderID);
    }
}
