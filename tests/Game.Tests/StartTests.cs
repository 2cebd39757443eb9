/*
 * Checks start-up and coroutine timing: boot must pass from Boot to Login within a second and show
 * the client version. A nested coroutine chain must finish only after its fade and its wait have
 * both elapsed in host time.
 */
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootPlaysTheMovieAndLoadsLogin()
		{
			GameRun.Boot();
			Assert.Equal("Boot", Host.LoadedScene);
			GameRun.Wait(1);
			Assert.Equal("Login", Host.LoadedScene);
			Assert.False(string.IsNullOrEmpty(UserData.installDate));
			Assert.Equal(2, TextManager.getArrText("fiverock_paying").Length);
			GameRun.Wait(2);
			Assert.Contains("\"Ver." + GlobalConfig.CLIENT_VERSION + "\"", GameRun.Shown());
		}

		[Fact]
		public void CoroutineChainWaitsForNestedRoutinesAndGameTime()
		{
			Host.Reset();
			var anime = new GameObject("AnimeManager").AddComponent<AnimeManager>();
			var target = new GameObject("target");
			var sprite = target.AddComponent<SimpleSprite>();
			bool done = false;
			anime.StartCoroutine(Chain(anime, target, () => done = true));
			// The chain needs a 1 s fade plus 0.2 s, so at 0.5 s it is unfinished; after 1.5 s in
			// total it is done and the sprite holds the fade's final colour.
			Host.RunFor(0.5f);
			Assert.False(done);
			Assert.NotEqual(Color.white * 0.5f, sprite.color);
			Host.RunFor(1f);
			Assert.True(done);
			Assert.Equal(Color.white * 0.5f, sprite.color);
		}

		static IEnumerator Chain(AnimeManager anime, GameObject target, System.Action end)
		{
			yield return anime.FadeIn(target, 1f);
			yield return new WaitForSeconds(0.2f);
			end();
		}
	}
}
