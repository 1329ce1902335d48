/*
 * Checks that booting from AwakeScene reaches LoginScene within three frames with a login
 * controller.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Boot_MovesFromAwakeSceneToLoginScene()
    {
        PlayerLoop.Start("AwakeScene");
        Frames(3);
        Assert.Equal("LoginScene", ActiveScene);
        Assert.NotNull(Find<LoginController>());
    }
}
