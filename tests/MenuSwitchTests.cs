using Host;
using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void HostStartsInTheMenuScene()
	{
		var session = new Session();
		Assert.Contains("scene: Main Menu (0)", session.Do("show"));
	}
}
