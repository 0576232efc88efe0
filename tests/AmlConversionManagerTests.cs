/*
 * Checks that SetPasswords returns true for a newline-separated list and false for an empty
 * string.
 */
using AutoMate.BPAServer.Migration.v10;
using Xunit;

public class AmlConversionManagerTests
{
    [Fact]
    public void SetPasswordsAnswersWhetherAListWasGiven()
    {
        Assert.True(AmlConversionManager.SetPasswords("first\nsecond"));
        Assert.False(AmlConversionManager.SetPasswords(""));
    }
}
