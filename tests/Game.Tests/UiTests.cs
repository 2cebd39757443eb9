/*
 * Builds an LHButton at runtime after boot and checks that a tap runs its push delegate once. It
 * also checks that the tutorial flag blocks the tap unless is_tutorial_use is set, then clears the
 * static flag.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiTests
	{
		[Fact]
		public void LHButtonPushRunsItsDelegateButNotInTheTutorialUnlessMeantForIt()
		{
			GameRun.Boot();
			GameRun.Wait(3);
			var button = new GameObject("TestButton").AddComponent<LHButton>();
			button.init(new Vector2(100, 40), SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER, null, null);
			int pushed = 0;
			button.setPushDelegate(b => pushed++);

			Assert.True(GameRun.Tap("TestButton"));
			GameRun.Wait(0.1f);
			Assert.Equal(1, pushed);

			GameController.is_tutorial_flag = true;
			GameRun.Wait(0.1f);
			Assert.False(GameRun.Tap("TestButton"));
			Assert.Equal(1, pushed);

			button.is_tutorial_use = true;
			GameRun.Wait(0.1f);
			Assert.True(GameRun.Tap("TestButton"));
			Assert.Equal(2, pushed);
			GameController.is_tutorial_flag = false;
		}
	}
}
