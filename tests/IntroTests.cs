using System.IO;
using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class IntroTests : SceneTest
{
	[Fact]
	public void IntroLoadsTheTitleSceneAfterItsTimeoutAndNotBefore()
	{
		Scenes.Intro();
		Engine.Run(2.9f);
		Assert.Empty(loadedScenes);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "MenuScene" }, loadedScenes);
		Assert.False(Screen.showCursor);
	}

	[Fact]
	public void StartPrintsTheIntrosRequestAndEndsOnASceneItDoesNotMake()
	{
		StringWriter output = new StringWriter();
		Program.Run(new StringReader("\n\n"), output);
		Assert.Contains("scene: MenuScene", output.ToString());
	}
}
