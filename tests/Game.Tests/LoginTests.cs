using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		[Fact]
		public void TitleTouchLogsInAndOpensMyPage()
		{
			GameRun.LoginToMyPage();
			Assert.False(string.IsNullOrEmpty(NwConfig.access_token));
		}
	}
}
