/*
 * Converts version 7 server and agent property objects into new version 8 objects, copying them
 * field by field. Both methods return null for null input and otherwise build a fresh v8 object.
 * They first copy the shared base fields through
 * ConversionManager.CopyAutomationConstruct7ToAutomationConstruct8, then assign plain properties,
 * then rebuild each list entry by entry. Constants are converted one at a time by
 * ConversionManager.ConvertConstant7ToConstant8. The server method tags every converted constant
 * with a usage type. The agent method picks which groups of fields to copy from the exact runtime
 * type of its input. The two methods keep no shared state and can be called in any order.
 */
using System;
using System.Linq;
using AutoMate.Utilities;



using AutoMate.Constructs.v7;
using AutoMate.Constructs.v8;


namespace AutoMate.BPAServer.Migration.v8
{
    /// <summary>
    /// ConversionManagerEx is included to handle data conversions from prior to version 8 to version 8.    
    /// </summary>
    public static class ConversionManagerEx
    {
        /// <summary>
        /// Converts a ServerPropertiesConstructEx4 to a ServerPropertiesConstruct.
        /// </summary>
        /// <returns>ServerPropertiesConstruct</returns>
        public static AutoMate.Constructs.v8.ServerPropertiesConstruct ConvertServerProperties7ToServerProperties8(ServerPropertiesConstructEx4 ServerProperties7)
        {
            // A null input gives a null result rather than an exception, so callers can pass a
            // missing server section straight through.
            if (ServerProperties7 == null) return null;

            // The Add calls further down need this constructor to leave BlockedIPList, Constants
            // and SqlConnectionConstants as non-null lists. Likewise, the v7 lists read by the
            // foreach loops must be non-null, because foreach over null throws.
            AutoMate.Constructs.v8.ServerPropertiesConstruct serverProperties8 = new AutoMate.Constructs.v8.ServerPropertiesConstruct();

            //copy the AutomationConstruct properties
            ConversionManager.CopyAutomationConstruct7ToAutomationConstruct8(ServerProperties7, serverProperties8);

            //Copy the version 7 properties
            serverProperties8.BlockListType = ServerProperties7.BlockListType;
            // Each value is assigned as is, with no defaulting or range checks. Whatever the v7
            // object held, including empty strings, zero ports and the stored SMTPPassword,
            // reaches the v8 object unchanged.
            serverProperties8.CompletionState = ServerProperties7.CompletionState;
            serverProperties8.ConnectionString = ServerProperties7.ConnectionString;
            serverProperties8.DataStore = ServerProperties7.DataStore;
            serverProperties8.DefaultIPFiltersAllow = ServerProperties7.DefaultIPFiltersAllow;
            serverProperties8.DefaultStaging = ServerProperties7.DefaultStaging;
            serverProperties8.ErrorNotifyEmailFromAddress = ServerProperties7.ErrorNotifyEmailFromAddress;
            serverProperties8.ErrorNotifyEmailToAddress = ServerProperties7.ErrorNotifyEmailToAddress;
            serverProperties8.ErrorRunTaskName = ServerProperties7.ErrorRunTaskName;
            serverProperties8.LowestCompletionState = ServerProperties7.LowestCompletionState;
            serverProperties8.MaximumRunningWorkflows = ServerProperties7.MaximumRunningWorkflows;
            serverProperties8.ServerPort = ServerProperties7.ServerPort;
            serverProperties8.SMTPPassword = ServerProperties7.SMTPPassword;
            serverProperties8.SMTPPort = ServerProperties7.SMTPPort;
            serverProperties8.SMTPServer = ServerProperties7.SMTPServer;
            serverProperties8.SMTPUser = ServerProperties7.SMTPUser;
            serverProperties8.TrimCount = ServerProperties7.TrimCount;
            serverProperties8.TrimTimeFrame = ServerProperties7.TrimTimeFrame;
            serverProperties8.UseIPFilters = ServerProperties7.UseIPFilters;
            serverProperties8.UseLowestCompletionState = ServerProperties7.UseLowestCompletionState;
            serverProperties8.UseSSL = ServerProperties7.UseSSL;
            serverProperties8.WorkflowDelayAfterStartup = ServerProperties7.WorkflowDelayAfterStartup;

            //Copy the IPBlockEntry objects
            foreach (AutoMate.Constructs.v7.IPBlockEntry be in ServerProperties7.BlockedIPList)
            {
                // The v7 and v8 IPBlockEntry are separate classes, so each entry is rebuilt rather
                // than reused. Entries are appended in the order the v7 list yields them, so a
                // list with three blocks comes out as three new entries in the same order.
                // Duplicates are kept.
                AutoMate.Constructs.v8.IPBlockEntry blockEntry8 = new AutoMate.Constructs.v8.IPBlockEntry();
                blockEntry8.BlockType = be.BlockType;
                blockEntry8.FilterIPAddress = be.FilterIPAddress;
                blockEntry8.FilterIPSubnet = be.FilterIPSubnet;
                blockEntry8.Hostname = be.Hostname;
                blockEntry8.IPAddressString = be.IPAddressString;
                blockEntry8.IPSubnetString = be.IPSubnetString;

                serverProperties8.BlockedIPList.Add(blockEntry8);
            }

            // Copy the Constants
            foreach (AutoMate.Constructs.v7.ConstantConstruct constant7 in ServerProperties7.Constants)
            {
                // The usage is set after conversion, so BuildConstant overrides whatever
                // ConvertConstant7ToConstant8 assigned. This tag is what separates these general
                // constants from the SQL ones below, which share the same v8 type.
                AutoMate.Constructs.v8.ConstantConstruct constant8 = ConversionManager.ConvertConstant7ToConstant8(constant7);
                constant8.ConstantUsage = ConstantUsageType.BuildConstant;
                serverProperties8.Constants.Add(constant8);
            }

            //Copy the SQLConnectionConstants
            foreach (AutoMate.Constructs.v7.ConstantConstruct sqlConstant7 in ServerProperties7.SqlConnectionConstants)
            {
                AutoMate.Constructs.v8.ConstantConstruct sqlConstant8 = ConversionManager.ConvertConstant7ToConstant8(sqlConstant7);
                // SQL connection constants get the SQLConnectionConstant tag instead. The two
                // lists stay apart both by collection and by ConstantUsage.
                sqlConstant8.ConstantUsage = ConstantUsageType.SQLConnectionConstant;
                serverProperties8.SqlConnectionConstants.Add(sqlConstant8);
            }

            // The result is always a new object, even when the v7 lists were empty; the v8 lists
            // are then simply left without added entries.
            return serverProperties8;
        }

        /// <summary>
        /// Converts from an AgentProperties7 to a AgentPropertiesConstruct.
        /// </summary>
        /// <returns>AutoMate.Constructs.v8.AgentPropertiesConstruct</returns>
        public static AutoMate.Constructs.v8.AgentPropertiesConstruct ConvertAgentProperties7ToAgentProperties8(AutoMate.Constructs.v7.AgentPropertiesConstruct AgentProperties7)
        {
            // Same null rule as the server conversion: null in, null out.
            if (AgentProperties7 == null) return null;

            AutoMate.Constructs.v8.AgentPropertiesConstruct agentProperties8 = new AutoMate.Constructs.v8.AgentPropertiesConstruct();

            // The base fields are copied before any type check, so every input gets them, even one
            // whose type matches none of the checks below.
            ConversionManager.CopyAutomationConstruct7ToAutomationConstruct8(AgentProperties7, agentProperties8);

            //For the AgentProperties Object
            if (AgentProperties7.GetType() == typeof(AutoMate.Constructs.v7.AgentPropertiesConstruct)
                || AgentProperties7.GetType() == typeof(AutoMate.Constructs.v7.AgentPropertiesConstructEx1)
                || AgentProperties7.GetType() == typeof(AutoMate.Constructs.v7.AgentPropertiesConstructEx2))
            {
                // GetType() == compares exact runtime types, so this group runs only for the base
                // v7 type and its Ex1 and Ex2 forms. Any other subclass would skip all three
                // groups and come back with base fields only. For example, an Ex2 input passes all
                // three checks and gets every group, while a plain AgentPropertiesConstruct gets
                // only this first group.
                agentProperties8.DefaultRunAsUserName = AgentProperties7.DefaultRunAsUserName;
                agentProperties8.DefaultRunAsPassword = AgentProperties7.DefaultRunAsPassword;
                agentProperties8.DefaultRunAsDomain = AgentProperties7.DefaultRunAsDomain;
                agentProperties8.LogonScript = AgentProperties7.LogonScript;
                agentProperties8.UnlockScript = AgentProperties7.UnlockScript;
                agentProperties8.LogonScriptKeystrokeDelay = AgentProperties7.LogonScriptKeystrokeDelay;
                agentProperties8.DefaultUserPropertiesSpecified = AgentProperties7.DefaultUserPropertiesSpecified;
                agentProperties8.DefaultUserPropertiesInheritancePath = AgentProperties7.DefaultUserPropertiesInheritancePath;
                agentProperties8.ShowTrayIcon = AgentProperties7.ShowTrayIcon;
                agentProperties8.ShowTrayIconMenu = AgentProperties7.ShowTrayIconMenu;
                agentProperties8.ShowRunningTaskWindow = AgentProperties7.ShowRunningTaskWindow;
                agentProperties8.RunningTaskWindowWithTitleBar = AgentProperties7.RunningTaskWindowWithTitleBar;
                agentProperties8.RunningTaskOnTop = AgentProperties7.RunningTaskOnTop;
                agentProperties8.RunningTaskWindowTransparent = AgentProperties7.RunningTaskWindowTransparent;
                agentProperties8.UseInterruptHotkey = AgentProperties7.UseInterruptHotkey;
                agentProperties8.InterruptHotkey = AgentProperties7.InterruptHotkey;
                agentProperties8.IndicatorsPropertiesSpecified = AgentProperties7.IndicatorsPropertiesSpecified;
                agentProperties8.IndicatorsPropertiesInheritancePath = AgentProperties7.IndicatorsPropertiesInheritancePath;
                agentProperties8.MIBLocation = AgentProperties7.MIBLocation;
                agentProperties8.SNMPTrapPort = AgentProperties7.SNMPTrapPort;
                agentProperties8.SNMPPropertiesSpecified = AgentProperties7.SNMPPropertiesSpecified;
                agentProperties8.SNMPPropertiesInheritancePath = AgentProperties7.SNMPPropertiesInheritancePath;
                agentProperties8.UseLowestCompletionState = AgentProperties7.UseLowestCompletionState;
                agentProperties8.LowestCompletionState = AgentProperties7.LowestCompletionState;
                agentProperties8.AgentPort = AgentProperties7.AgentPort;
                agentProperties8.TaskCacheFilePath = AgentProperties7.TaskCacheFilePath;
                agentProperties8.DisableForegroundTimeout = AgentProperties7.DisableForegroundTimeout;
                agentProperties8.SystemPropertiesSpecified = AgentProperties7.SystemPropertiesSpecified;
                agentProperties8.SystemPropertiesInheritancePath = AgentProperties7.SystemPropertiesInheritancePath;
                agentProperties8.SMTPServer = AgentProperties7.SMTPServer;
                agentProperties8.SMTPPort = AgentProperties7.SMTPPort;
                agentProperties8.SMTPUser = AgentProperties7.SMTPUser;
                agentProperties8.SMTPPassword = AgentProperties7.SMTPPassword;
                agentProperties8.SMTPPropertiesSpecified = AgentProperties7.SMTPPropertiesSpecified;
                agentProperties8.SMTPPropertiesInheritancePath = AgentProperties7.SMTPPropertiesInheritancePath;
                agentProperties8.SocksType = AgentProperties7.SocksType;
                agentProperties8.ProxyHost = AgentProperties7.ProxyHost;
                agentProperties8.ProxyPort = AgentProperties7.ProxyPort;
                agentProperties8.ProxyUserID = AgentProperties7.ProxyUserID;
                agentProperties8.ProxyPassword = AgentProperties7.ProxyPassword;
                agentProperties8.ProxyPropertiesSpecified = AgentProperties7.ProxyPropertiesSpecified;
                agentProperties8.ProxyPropertiesInheritancePath = AgentProperties7.ProxyPropertiesInheritancePath;

                // Unlike in the server conversion, ConstantUsage is not overwritten here. Agent
                // constants keep whatever usage ConvertConstant7ToConstant8 gives them.
                foreach (AutoMate.Constructs.v7.ConstantConstruct constant7 in AgentProperties7.Constants)
                {
                    AutoMate.Constructs.v8.ConstantConstruct constant8 = ConversionManager.ConvertConstant7ToConstant8(constant7);

                    agentProperties8.Constants.Add(constant8);
                }
            }

            //For the ExtendedAgentProperties Objects
            if (AgentProperties7.GetType() == typeof(AutoMate.Constructs.v7.AgentPropertiesConstructEx1) || AgentProperties7.GetType() == typeof(AutoMate.Constructs.v7.AgentPropertiesConstructEx2))
            {
                // The check above allows only Ex1 or Ex2 here. For an Ex2 input, the cast needs
                // Ex2 to derive from Ex1, otherwise it throws InvalidCastException.
                AutoMate.Constructs.v7.AgentPropertiesConstructEx1 AgentProperties7Ex1 = (AutoMate.Constructs.v7.AgentPropertiesConstructEx1)AgentProperties7;

                // Staging settings and SQL connection constants exist only from Ex1 onward. A base
                // v7 input leaves these v8 fields at their constructor defaults.
                agentProperties8.StagingPropertiesSpecified = AgentProperties7Ex1.StagingPropertiesSpecified;
                agentProperties8.StagingPropertiesInheritancePath = AgentProperties7Ex1.StagingPropertiesInheritancePath;

                foreach (AutoMate.Constructs.v7.ConstantConstruct sqlConstant7 in AgentProperties7Ex1.SqlConnectionConstants)
                {
                    // As with agent constants, the SQL constants are not retagged, in contrast to
                    // the SQLConnectionConstant tag the server method applies.
                    AutoMate.Constructs.v8.ConstantConstruct sqlConstant8 = ConversionManager.ConvertConstant7ToConstant8(sqlConstant7);

                    agentProperties8.SqlConnectionConstants.Add(sqlConstant8);
                }
            }

            //For the ExtendedAgentProperties Objects
            if (AgentProperties7.GetType() == typeof(AutoMate.Constructs.v7.AgentPropertiesConstructEx2))
            {
                // Only an exact Ex2 input reaches this block. It carries the load management, task
                // isolation and SAS settings that the older forms lack.
                AutoMate.Constructs.v7.AgentPropertiesConstructEx2 AgentProperties7Ex2 = (AutoMate.Constructs.v7.AgentPropertiesConstructEx2)AgentProperties7;

                // For Ex1 and base inputs these fields stay at whatever the v8 constructor set,
                // since nothing assigns them.
                agentProperties8.MaxRunningTasks = AgentProperties7Ex2.MaxRunningTasks;
                agentProperties8.LoadManagementPropertiesSpecified = AgentProperties7Ex2.LoadManagementPropertiesSpecified;
                agentProperties8.LoadManagementPropertiesInheritancePath = AgentProperties7Ex2.LoadManagementPropertiesInheritancePath;
                agentProperties8.TaskIsolation = AgentProperties7Ex2.TaskIsolation;
                agentProperties8.TaskIsolationPropertiesSpecified = AgentProperties7Ex2.TaskIsolationPropertiesSpecified;
                agentProperties8.TaskIsolationPropertiesInheritancePath = AgentProperties7Ex2.TaskIsolationPropertiesInheritancePath;
                agentProperties8.EnableSAS = AgentProperties7Ex2.EnableSAS;
            }

            // The groups add up in order. A base input gets the first group, Ex1 gets the first
            // two, and Ex2 gets all three, each on top of the base fields copied earlier.
            return agentProperties8;
        }
    }
}
