using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void M1_NewGameClearsProgressAndLoadsLevel1()
	{
		PlayerPrefs.SetInt("LEVEL2", 2);
		PlayerPrefs.SetInt("TROPHY1", 1);
		PlayerPrefs.SetInt("points", 40);
		var go = new GameObject("NewGame");
		go.AddComponent<Renderer>();
		go.AddComponent<AudioSource>();
		go.AddComponent<MenuNewGame>();

		go.SendMessage("OnMouseUp");
		Host.Run(1f);
		Assert.Equal("Main", Application.loadedLevelName);
		Host.Run(0.5f);

		Assert.False(PlayerPrefs.HasKey("LEVEL2") || PlayerPrefs.HasKey("TROPHY1") || PlayerPrefs.HasKey("points"));
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL1"));
		Assert.Equal("LEVEL1", Application.loadedLevelName);
	}
}
