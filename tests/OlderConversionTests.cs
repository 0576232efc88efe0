/*
 * Checks the version 7 to 8 conversion of server and agent properties, and the converter chain
 * that carries a workflow and a task from version 7 through 8 and 9 to 10. The chain runs
 * ConversionManager for 7 to 8, To9 for 8 to 9 and To10 for 9 to 10, each step taking the previous
 * step's output. The tests compare fields on the results, including links between workflow parts.
 * The last test feeds null to converters of each step and expects null back.
 */
using System.Linq;
using AutoMate.BPAServer.Migration.v8;
using Xunit;
using v7 = AutoMate.Constructs.v7;
using v8 = AutoMate.Constructs.v8;
using v10 = AutoMate.Constructs.v10;
using To9 = AutoMate.BPAServer.Migration.v9.ConversionManager;
using To10 = AutoMate.BPAServer.Migration.v10.ConversionManager;

/// <summary>
/// The 7 to 8 server and agent properties and the 7 to 8 to 9 to 10 converter chain.
/// </summary>
public class OlderConversionTests
{
    /// <summary>
    /// The two block entries each set different fields, and the result must keep both entries in
    /// order with the unset fields null. Constants and SQL connection constants must stay in their
    /// own lists.
    /// </summary>
    [Fact]
    public void ServerPropertiesKeepBlockEntriesInOrderAndTagConstants()
    {
        var server = new v7.ServerPropertiesConstructEx4 { Name = "server", ServerPort = 9708, SMTPServer = "mail" };
        server.BlockedIPList.Add(new v7.IPBlockEntry { Hostname = "first", BlockType = 1 });
        server.BlockedIPList.Add(new v7.IPBlockEntry { IPAddressString = "second", FilterIPAddress = true });
        // c1 is marked as an SQL connection in version 7 yet must come out as a build constant.
        // The usage of entries in Constants is therefore set by the list they sit in, not copied.
        server.Constants.Add(new v7.ConstantConstruct { Name = "c1", Value = "v1", ConstantUsage = v10.ConstantUsageType.SqlConnection });
        server.Constants.Add(new v7.ConstantConstruct { Name = "c2", Value = "v2" });
        server.SqlConnectionConstants.Add(new v7.ConstantConstruct { Name = "sql", Value = "Server=db" });

        v8.ServerPropertiesConstruct result = ConversionManagerEx.ConvertServerProperties7ToServerProperties8(server);

        Assert.Equal(server.ID, result.ID);
        Assert.Equal("server", result.Name);
        Assert.Equal(9708, result.ServerPort);
        Assert.Equal("mail", result.SMTPServer);
        Assert.Equal(new[] { "first", null }, result.BlockedIPList.Select(e => e.Hostname));
        Assert.Equal(new[] { null, "second" }, result.BlockedIPList.Select(e => e.IPAddressString));
        Assert.Equal(1, result.BlockedIPList[0].BlockType);
        Assert.True(result.BlockedIPList[1].FilterIPAddress);
        Assert.Equal(new[] { "c1", "c2" }, result.Constants.Select(c => c.Name));
        Assert.Equal(new[] { "v1", "v2" }, result.Constants.Select(c => c.Value));
        Assert.All(result.Constants, c => Assert.Equal(v8.ConstantUsageType.BuildConstant, c.ConstantUsage));
        v8.ConstantConstruct sql = Assert.Single(result.SqlConnectionConstants);
        Assert.Equal("Server=db", sql.Value);
        // Entries of SqlConnectionConstants get the SQL connection usage.
        Assert.Equal(v8.ConstantUsageType.SQLConnectionConstant, sql.ConstantUsage);
    }

    /// <summary>
    /// Ex2 is the extended agent kind, and only it supplies staging, SQL connection constants, task
    /// limits and SAS. The plain kind keeps its name, mail server and constants and leaves the rest
    /// at false, empty or 0.
    /// </summary>
    [Fact]
    public void AgentPropertiesCarryExtendedFieldsOnlyForExtendedKinds()
    {
        var extended = new v7.AgentPropertiesConstructEx2
        {
            Name = "ex2", SMTPServer = "mail", StagingPropertiesSpecified = true, StagingPropertiesInheritancePath = "path",
            MaxRunningTasks = 7, TaskIsolation = 2, EnableSAS = true,
        };
        extended.Constants.Add(new v7.ConstantConstruct { Name = "c" });
        extended.SqlConnectionConstants.Add(new v7.ConstantConstruct { Name = "sql" });
        var plain = new v7.AgentPropertiesConstruct { Name = "plain", SMTPServer = "mail2" };
        plain.Constants.Add(new v7.ConstantConstruct { Name = "c2" });

        v8.AgentPropertiesConstruct fromExtended = ConversionManagerEx.ConvertAgentProperties7ToAgentProperties8(extended);
        v8.AgentPropertiesConstruct fromPlain = ConversionManagerEx.ConvertAgentProperties7ToAgentProperties8(plain);

        Assert.Equal(extended.ID, fromExtended.ID);
        Assert.Equal("mail", fromExtended.SMTPServer);
        Assert.Equal("c", Assert.Single(fromExtended.Constants).Name);
        Assert.True(fromExtended.StagingPropertiesSpecified);
        Assert.Equal("path", fromExtended.StagingPropertiesInheritancePath);
        Assert.Equal("sql", Assert.Single(fromExtended.SqlConnectionConstants).Name);
        Assert.Equal(7, fromExtended.MaxRunningTasks);
        Assert.Equal(2, fromExtended.TaskIsolation);
        Assert.True(fromExtended.EnableSAS);

        Assert.Equal("plain", fromPlain.Name);
        Assert.Equal("mail2", fromPlain.SMTPServer);
        Assert.Equal("c2", Assert.Single(fromPlain.Constants).Name);
        Assert.False(fromPlain.StagingPropertiesSpecified);
        Assert.Empty(fromPlain.SqlConnectionConstants);
        Assert.Equal(0, fromPlain.MaxRunningTasks);
        Assert.False(fromPlain.EnableSAS);
    }

    [Fact]
    public void WorkflowAndTaskComeThroughSevenToTen()
    {
        var workflow = new v7.WorkFlowConstruct { Name = "wf", ParentID = "{WF-FOLDER}", ZoomFactor = 1.5 };
        var trigger = new v7.WorkFlowTriggerConstruct { Name = "trig", ParentID = workflow.ID, TriggerType = v10.TriggerType.Schedule };
        var item = new v7.WorkFlowItemConstruct { Name = "item", ParentID = workflow.ID, ConstructType = v10.ConstructType.Task, ConstructID = "{TASK}", X = 3 };
        var wait = new v7.WorkFlowWaitConstruct { Name = "wait", ParentID = workflow.ID, ConstructType = v10.ConstructType.WorkflowWaitItem };
        var condition = new v7.WorkFlowConditionConstruct { Name = "cond", ParentID = workflow.ID, ConstructType = v10.ConstructType.WorkflowCondition, Expression = "x" };
        workflow.Triggers.Add(trigger);
        // Wait and condition go in as items, so each must keep its own subclass through all three
        // steps.
        workflow.Items.AddRange(new v7.WorkFlowItemConstruct[] { item, wait, condition });
        // Links refer to trigger and item IDs. The checks at the end show that the converted links
        // point at the converted objects' IDs.
        workflow.Links.Add(new v7.WorkFlowLinkConstruct { SourceID = trigger.ID, DestinationID = item.ID });
        workflow.Links.Add(new v7.WorkFlowLinkConstruct { SourceID = wait.ID, DestinationID = condition.ID });
        var task = new v7.TaskConstruct { Name = "task", ParentID = "{TASK-FOLDER}", AML = "<AMSHOWDIALOG>hi</AMSHOWDIALOG>" };
        task.TaskProperties = new v7.TaskPropertiesConstruct { Name = "props", MaxTaskInstances = 2 };
        task.TaskProperties.Constants.Add(new v7.ConstantConstruct { Name = "k", Value = "v" });
        // The version 7 exclusion schedule holds no construct ID, so the result takes the task's
        // ID. Type 5 and Day 6 must reappear as ScheduleType and Day.
        task.ExclusionSchedules.Add(new v7.ExcludeSchedule { Type = 5, Day = 6 });

        // This is checked halfway, at version 9: item order and the first link's source are
        // already kept there.
        var workflow9 = To9.ConvertWorkflow800ToWorkflow900(ConversionManager.ConvertWorkflow7ToWorkflow8(workflow));
        Assert.Equal(new[] { item.ID, wait.ID, condition.ID }, workflow9.Items.Select(i => i.ID));
        Assert.Equal(trigger.ID, workflow9.Links[0].SourceID);
        v10.WorkFlowConstruct workflow10 = To10.ConvertWorkflow900ToWorkflow1000(workflow9);
        v10.TaskConstruct task10 = To10.ConvertTask900ToTask1000(To9.ConvertTask800ToTask900(ConversionManager.ConvertTask7ToTask8(task)));

        // ID, name and parent are copied unchanged through every step.
        Assert.Equal(new[] { workflow.ID, "wf", "{WF-FOLDER}" }, new[] { workflow10.ID, workflow10.Name, workflow10.ParentID });
        Assert.Equal(1.5, workflow10.ZoomFactor);
        v10.WorkFlowTriggerConstruct trigger10 = Assert.Single(workflow10.Triggers);
        Assert.Equal(new object[] { "trig", workflow.ID, v10.TriggerType.Schedule }, new object[] { trigger10.Name, trigger10.ParentID, trigger10.TriggerType });
        Assert.Equal(new[] { "item", "wait", "cond" }, workflow10.Items.Select(i => i.Name));
        Assert.All(workflow10.Items, i => Assert.Equal(workflow.ID, i.ParentID));
        Assert.Equal("{TASK}", workflow10.Items[0].ConstructID);
        Assert.Equal(3, workflow10.Items[0].X);
        Assert.IsType<v10.WorkFlowWaitConstruct>(workflow10.Items[1]);
        Assert.Equal("x", Assert.IsType<v10.WorkFlowConditionConstruct>(workflow10.Items[2]).Expression);
        // Sources and destinations are compared in link order, so the links must keep their order:
        // trigger to item, then wait to condition.
        Assert.Equal(new[] { trigger10.ID, workflow10.Items[1].ID }, workflow10.Links.Select(l => l.SourceID));
        Assert.Equal(new[] { workflow10.Items[0].ID, workflow10.Items[2].ID }, workflow10.Links.Select(l => l.DestinationID));

        Assert.Equal(new[] { task.ID, "task", "{TASK-FOLDER}", task.AML }, new[] { task10.ID, task10.Name, task10.ParentID, task10.AML });
        Assert.Equal(task.TaskProperties.ID, task10.TaskProperties.ID);
        Assert.Equal(2, task10.TaskProperties.MaxTaskInstances);
        Assert.Equal("v", Assert.Single(task10.TaskProperties.Constants).Value);
        // The task's exclusion schedules must hold exactly one entry, and it must be a version 10
        // ExclusionPeriod.
        var exclusion = Assert.IsType<v10.ExclusionPeriod>(Assert.Single(task10.ExclusionSchedules.Cast<object>()));
        // ScheduleType and Day are compared through ToString, so they are checked as text whatever
        // their types.
        Assert.Equal(new[] { task.ID, "5", "6" }, new[] { exclusion.ConstructID, exclusion.ScheduleType.ToString(), exclusion.Day.ToString() });
    }

    /// <summary>
    /// Covers converters of each step for properties, workflows, triggers and tasks; each must
    /// return null for null rather than throw.
    /// </summary>
    [Fact]
    public void NullInGivesNullOut()
    {
        Assert.Null(ConversionManagerEx.ConvertServerProperties7ToServerProperties8(null));
        Assert.Null(ConversionManagerEx.ConvertAgentProperties7ToAgentProperties8(null));
        Assert.Null(ConversionManager.ConvertWorkflow7ToWorkflow8(null));
        Assert.Null(ConversionManager.ConvertTrigger7ToTrigger8(null));
        Assert.Null(To9.ConvertTask800ToTask900(null));
        Assert.Null(To9.ConvertServerProperties800ToServerProperties900(null));
        Assert.Null(To10.ConvertWorkflow900ToWorkflow1000(null));
        Assert.Null(To10.ConvertTrigger900ToTrigger1000(null));
        Assert.Null(To10.ConvertAgentProperties900ToAgentProperties1000(null));
    }
}
