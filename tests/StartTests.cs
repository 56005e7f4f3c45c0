/*
 * One second after start the splash still shows; the menu then opens on the first pet, both in the
 * output and as the active character.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SplashThenMenuWithTheFirstPet()
	{
		string splash = Run("wait 1\nshow");
		Assert.Contains("state SPLASH", splash);

		string menu = ToMenu();
		Assert.Contains("state MENU", menu);
		Assert.Contains("Name: \"Kush\"", menu);
		Assert.Matches("buttons:.* Play", menu);
		Assert.Equal("Kush", GameController.instance.ActiveCharacter.name);
	}
}
