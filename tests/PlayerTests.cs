using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class PlayerTests : SceneTest
{
	[Fact]
	public void Smoke()
	{
		Player player = Prefabs.Player();
		GameObject ui = Prefabs.LevelUI(player);
		player.gameObject.SetActive(true);
		ui.SetActive(true);
		Engine.Step(5);
		Engine.Press("Horizontal=1");
		Engine.Step(30);
		Assert.True(player.transform.position.x > 0.5f);
		Engine.Press("Shoot");
		Engine.Step(30);
		Engine.Press("Reload");
		Engine.Step(120);
	}
}
