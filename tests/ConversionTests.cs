/*
 * Converts version 9 constructs into version 10 ones and checks what each conversion keeps, renews
 * or decrypts. Each test builds v9 objects in memory, passes them to one static ConversionManager
 * method and compares the v10 result field by field, with no store involved. The secret tests
 * encrypt their inputs with the local Encrypt helper using Key and Iv. The assertions hold only if
 * the converter derives the same key bytes and uses the same Triple-DES settings.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using AutoMate.BPAServer.Migration.v10;
using Xunit;
using v9 = AutoMate.Constructs.v9;
using v10 = AutoMate.Constructs.v10;

/// <summary>
/// The 9 to 10 conversion: workflows, triggers, exclusions and the stored secrets.
/// </summary>
public class ConversionTests
{
    /// <summary>
    /// Every Encrypt call below takes its key bytes from Key and Iv. The salted, unsalted and
    /// user-password cases each derive them in a different way.
    /// </summary>
    private static readonly byte[] Key = Convert.FromBase64String("vAmteMe99P6GRiRh754tpRnqcE3IZ6Zb");
    private static readonly byte[] Iv = Convert.FromBase64String("n1BYVWjtGps=");

    [Fact]
    public void WorkflowItemsGetNewIdsAndLinksFollowThem()
    {
        var workflow = new v9.WorkFlowConstruct { Name = "wf", ParentID = "{P}" };
        var trigger = new v9.WorkFlowTriggerConstruct { TriggerType = v10.TriggerType.File, X = 1 };
        var item = new v9.WorkFlowItemConstruct { ConstructType = v10.ConstructType.Task, X = 10, Y = 20, Width = 30, Height = 40 };
        var wait = new v9.WorkFlowItemConstruct { ConstructType = v10.ConstructType.WorkflowWaitItem, X = 50, Label = "w" };
        var condition = new v9.WorkFlowConditionConstruct { ConstructType = v10.ConstructType.WorkflowCondition, Expression = "a > 1", Y = 60 };
        workflow.Triggers.Add(trigger);
        workflow.Items.AddRange(new[] { item, wait, condition });
        // The v9 IDs are captured before conversion so the new IDs and the rewritten links can be
        // checked against them.
        string[] oldIds = { trigger.ID, item.ID, wait.ID, condition.ID };
        workflow.Links.Add(new v9.WorkFlowLinkConstruct { SourceID = oldIds[0], DestinationID = oldIds[1] });
        workflow.Links.Add(new v9.WorkFlowLinkConstruct { SourceID = oldIds[1], DestinationID = oldIds[2] });
        workflow.Links.Add(new v9.WorkFlowLinkConstruct { SourceID = oldIds[2], DestinationID = oldIds[3] });
        workflow.Links.Add(new v9.WorkFlowLinkConstruct { SourceID = oldIds[3], DestinationID = "{OUTSIDE}" });

        v10.WorkFlowConstruct result = ConversionManager.ConvertWorkflow900ToWorkflow1000(workflow);

        Assert.Equal(workflow.ID, result.ID);
        Assert.Equal("wf", result.Name);
        Assert.Equal("{P}", result.ParentID);
        // The converted workflow is expected to use the horizontal link layout, although the v9
        // workflow set none.
        Assert.Equal(v10.LinkLayouts.Horizontal, result.LinkType);
        // The trigger goes to Triggers rather than Items, which is why Items holds three entries
        // and not four.
        v10.WorkFlowTriggerConstruct newTrigger = Assert.Single(result.Triggers);
        Assert.Equal(v10.TriggerType.File, newTrigger.TriggerType);
        Assert.Equal(3, result.Items.Count);
        Assert.IsType<v10.WorkFlowItemConstruct>(result.Items[0]);
        // The wait item becomes the WorkFlowWaitConstruct subtype, and the condition becomes the
        // condition subtype and keeps its Expression.
        Assert.IsType<v10.WorkFlowWaitConstruct>(result.Items[1]);
        Assert.Equal("a > 1", Assert.IsType<v10.WorkFlowConditionConstruct>(result.Items[2]).Expression);
        Assert.Equal(new[] { 10, 20, 30, 40 }, new[] { result.Items[0].X, result.Items[0].Y, result.Items[0].Width, result.Items[0].Height });
        Assert.Equal(50, result.Items[1].X);
        Assert.Equal("w", result.Items[1].Label);
        Assert.Equal(60, result.Items[2].Y);

        string[] newIds = new[] { newTrigger.ID }.Concat(result.Items.Select(i => i.ID)).ToArray();
        Assert.Empty(newIds.Intersect(oldIds));
        Assert.All(result.Items, i => Assert.Equal(workflow.ID, i.WorkflowID));
        // Every item's Type is WorkflowItem, whatever ConstructType it had.
        Assert.All(result.Items, i => Assert.Equal(v10.ConstructType.WorkflowItem, i.Type));
        // The links follow the ID mapping: the old trigger-to-task link now runs from the new
        // trigger ID to the new task ID, and so on down the chain.
        Assert.Equal(new[] { newIds[0], newIds[1], newIds[2], newIds[3] }, result.Links.Select(l => l.SourceID));
        Assert.Equal(new[] { newIds[1], newIds[2], newIds[3], "{OUTSIDE}" }, result.Links.Select(l => l.DestinationID));
        Assert.All(result.Links, l => Assert.Equal(workflow.ID, l.WorkflowID));
    }

    [Fact]
    public void TriggersBecomeTheMatchingKind()
    {
        var file = new v9.FileTriggerConstruct { Name = "files", AssociatedTaskID = "{T}", Folder = @"C:\in", Timeout = 5 };
        var schedule = new v9.ScheduleTriggerConstruct { Name = "nightly", Frequency = 2, HolidayList = "US" };
        schedule.Exclude.Add(new v9.ExcludeSchedule { Type = 3, Day = 4, HolidayCountry = "US" });

        // A file trigger stays a file trigger, with its ID, task link, folder and timeout copied.
        var newFile = Assert.IsType<v10.FileTriggerConstruct>(ConversionManager.ConvertTrigger900ToTrigger1000(file));
        Assert.Equal(file.ID, newFile.ID);
        Assert.Equal("files", newFile.Name);
        Assert.Equal("{T}", newFile.AssociatedTaskID);
        Assert.Equal(@"C:\in", newFile.Folder);
        Assert.Equal(5, newFile.Timeout);
        Assert.Equal(v10.TriggerType.File, newFile.TriggerType);

        var newSchedule = Assert.IsType<v10.ScheduleTriggerConstruct>(ConversionManager.ConvertTrigger900ToTrigger1000(schedule));
        Assert.Equal(schedule.ID, newSchedule.ID);
        Assert.Equal(2, newSchedule.Frequency);
        Assert.Equal("US", newSchedule.HolidayList);
        // Each v9 ExcludeSchedule becomes an ExclusionPeriod. Type moves to ScheduleType,
        // SourceType is Exclusion and ConstructID is the owning trigger's ID.
        v10.ExclusionPeriod period = Assert.Single(newSchedule.Exclude);
        Assert.Equal(3, period.ScheduleType);
        Assert.Equal(4, period.Day);
        Assert.Equal(v10.ConstructType.Exclusion, period.SourceType);
        Assert.Equal(schedule.ID, period.ConstructID);
    }

    [Fact]
    public void ExcludeScheduleBecomesExclusionPeriodOfItsOwner()
    {
        var task = new v9.TaskConstruct { Name = "t", AML = "<AMVARIABLE />" };
        task.ExclusionSchedules.Add(new v9.ExcludeSchedule { Type = 1, Weeks = 2 });
        task.ExclusionSchedules.Add(new v9.ExclusionPeriod { ConstructID = "{OTHER}", Months = 3 });

        v10.TaskConstruct result = ConversionManager.ConvertTask900ToTask1000(task);

        Assert.Equal("<AMVARIABLE />", result.AML);
        Assert.Equal(2, result.ExclusionSchedules.Count);
        var fromSchedule = Assert.IsType<v10.ExclusionPeriod>(result.ExclusionSchedules[0]);
        Assert.Equal(task.ID, fromSchedule.ConstructID);
        Assert.Equal(1, fromSchedule.ScheduleType);
        Assert.Equal(2, fromSchedule.Weeks);
        var kept = Assert.IsType<v10.ExclusionPeriod>(result.ExclusionSchedules[1]);
        Assert.Equal("{OTHER}", kept.ConstructID);
        Assert.Equal(3, kept.Months);
    }

    [Fact]
    public void AgentPropertiesGiveEmailServerWithPlainPasswordAndDecryptedConstants()
    {
        // Salted "#!ENCRYPTED!#" values are base64 of this 8-byte salt followed by the cipher
        // text. Their key and IV come from Rfc2898 over Key with the salt, 1000 iterations and 32
        // bytes: 24 for the key and 8 for the IV.
        byte[] salt = { 1, 2, 3, 4, 5, 6, 7, 8 };
        var agent = new v9.AgentPropertiesConstruct
        {
            SMTPServer = "mail.example.com",
            SMTPPort = 25,
            SMTPUser = "bob",
            SMTPPassword = "#!ENCRYPTED!#" + Encrypt("s3cret", new Rfc2898DeriveBytes(Key, salt, 1000).GetBytes(32), salt),
            TaskCacheFilePath = @"C:\AutoMate BPA Agent 9\Cache",
        };
        // The "!ENCRYPTED!" form has no salt, and its key and IV are read straight from Key
        // followed by Iv.
        agent.Constants.Add(new v9.ConstantConstruct { Name = "c", Value = "!ENCRYPTED!" + Encrypt("plain value", Key.Concat(Iv).ToArray(), new byte[0]) });
        // A user name of only a space and an empty cache path make the anonymous case, whose
        // unsalted SMTP password must still decrypt.
        var anonymous = new v9.AgentPropertiesConstruct { SMTPUser = " ", SMTPPassword = "!ENCRYPTED!" + Encrypt("other", Key.Concat(Iv).ToArray(), new byte[0]), TaskCacheFilePath = "" };

        v10.AgentPropertiesConstruct result = ConversionManager.ConvertAgentProperties900ToAgentProperties1000(agent);
        v10.EmailServerConstruct email = result.ConfigurationConstruct.EmailServer;
        v10.EmailServerConstruct anonymousEmail = ConversionManager.ConvertAgentProperties900ToAgentProperties1000(anonymous).ConfigurationConstruct.EmailServer;

        Assert.Equal("mail.example.com", email.Server);
        Assert.Equal(25, email.Port);
        Assert.Equal("bob", email.UserName);
        Assert.Equal("s3cret", email.Password);
        Assert.Equal("Auto", email.AuthenticationType);
        Assert.Equal("plain value", Assert.Single(result.Constants).Value);
        // Only the version number in the agent folder name changes, from 9 to 10.
        Assert.Equal(@"C:\AutoMate BPA Agent 10\Cache", result.TaskCacheFilePath);
        Assert.Equal("other", anonymousEmail.Password);
        Assert.Equal("None", anonymousEmail.AuthenticationType);
    }

    [Fact]
    public void UserCipherPasswordIsDecrypted()
    {
        // User passwords use a third derivation: the UTF-8 bytes of a fixed text as the password
        // and Key as the salt, with 1000 iterations giving 32 bytes.
        byte[] keyAndIv = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes("Enums.AgentConstruct"), Key, 1000).GetBytes(32);
        var user = new v9.UserConstruct { Username = "ann", CipherPassword = Encrypt("pa55", keyAndIv, new byte[0]) };
        // A cipher password with the salted prefix is expected to leave Password null rather than
        // decrypt.
        var salted = new v9.UserConstruct { Username = "sam", CipherPassword = "#!ENCRYPTED!#abc" };

        v10.UserConstruct result = ConversionManager.ConvertUser900ToUser1000(user);

        Assert.Equal("ann", result.Username);
        // The cipher text is copied unchanged, and the decrypted form is added beside it.
        Assert.Equal(user.CipherPassword, result.CipherPassword);
        Assert.Equal("pa55", result.Password);
        Assert.Null(ConversionManager.ConvertUser900ToUser1000(salted).Password);
    }

    /// <summary>
    /// Test-side Triple-DES (CBC, PKCS7) of UTF-8 text with a 24-byte key and 8-byte IV taken from
    /// keyAndIv; returns base64 of prefix (the salt, if any) followed by the cipher text.
    /// </summary>
    private static string Encrypt(string text, byte[] keyAndIv, byte[] prefix)
    {
        using (TripleDES des = TripleDES.Create())
        {
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            // The first 24 bytes form the key and the next 8 the IV, so bytes past 32 are ignored.
            des.Key = keyAndIv.Take(24).ToArray();
            des.IV = keyAndIv.Skip(24).Take(8).ToArray();
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            // The prefix goes in front of the cipher text, matching the salted layout where the
            // salt leads.
            return Convert.ToBase64String(prefix.Concat(cipher).ToArray());
        }
    }
}
