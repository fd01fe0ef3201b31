using DarkTonic.MasterAudio;
using UnityEngine;
using UnityStub;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuOpens()
    {
        TestHost.Start("main_menu");
        Assert.Single(Object.FindObjectsOfType<MasterAudio>());
        Assert.True(TestHost.Logged("Countly: init"));
        Assert.Equal(new Vector3(-3, -1.5f, 0), Program.Find("GirlMenu").transform.position);
        Assert.Empty(Engine.Exceptions);
    }
}
