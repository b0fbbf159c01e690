/*
 * Checks the way into the game. The intro waits out its timeout before asking for MenuScene.
 * Program.Run, fed presses line by line, walks from the intro through the title menu to the
 * controls scene.
 */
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
		// Running 2.9 s, then 0.2 s more, pins the intro's timeout between those two times.
		Engine.Run(2.9f);
		Assert.Empty(loadedScenes);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "MenuScene" }, loadedScenes);
		Assert.False(Screen.showCursor);
	}

	[Fact]
	public void StartGoesFromTheIntroThroughTheTitleMenuToTheFirstLevel()
	{
		StringWriter output = new StringWriter();
		string presses = new string('\n', 200) + "menu_select\n\nmenu_select\n\n\nmenu_select\n";
		Program.Run(new StringReader(presses), output);
		string printed = output.ToString();
		Assert.Contains("scene: MenuScene", printed);
		Assert.Contains("> New game", printed);
		Assert.Contains("> Slot 1: empty", printed);
		Assert.Contains("scene: ControlsScene", printed);
		Assert.EndsWith("scene: Intro\nthe host does not make the scene Intro; it ends here\n", printed.Replace("\r", ""));
	}
}
