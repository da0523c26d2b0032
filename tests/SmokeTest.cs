using Xunit;

public class SmokeTest : SceneTest
{
	[Fact]
	public void GameSceneLoads()
	{
		Load(GameScene.Name);
		Assert.Equal("0", Find<ControllerManager>().bean.text);
	}
}
