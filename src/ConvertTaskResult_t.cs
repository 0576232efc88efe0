/*
 * Defines the outcomes reported for converting a task, numbered from zero in declaration order.
 */
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using Oracle.ManagedDataAccess.Client;

using AutoMate.BPAServer.DataManager;

using AutoMate.Constructs.v10;
using AutoMate.BPAServer.DataManager.v10;

namespace AutoMate.BPAServer.Migration.v10
{
    public enum ConvertTaskResult_t
    {
        /// <summary>
        /// Being first, this member is 0, so a default-initialized result equals it.
        /// </summary>
        ConvertTask_OK,
        ConvertTask_NoSuchFile,
        ConvertTask_AccessDenied,
        ConvertTask_InvalidFormat,
        ConvertTask_IncorrectPassword,
        ConvertTask_PasswordRequired,
        ConvertTask_Cancelled,
        ConvertTask_ConversionFailed
    }
}
