/*
 * Drives the title and character-select scenes through the Game helper, checking which scene is
 * loaded and which character is highlighted.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleOpensCharacterSelectOnSubmitOrJump()
    {
        foreach (var button in new[] { "submit", "jump" })
        {
            Game.Start("Title Screen");
            // Five idle frames must leave the title in place, so only the button press changes
            // scene.
            Game.Type("5");
            Assert.Equal("Title Screen", Engine.sceneName);
            Game.Type(button);
            Assert.Equal("Character Select Screen", Engine.sceneName);
        }
    }

    [Fact]
    public void SelectMovesOneStepPerPressAndPicksTheHighlighted()
    {
        Game.Start("Character Select Screen");
        var select = Game.Find<SelectCharacter>();
        // Holding down for ten frames still moves one step, and "1" releases it.
        Game.Type("down 10", "1");
        Assert.Equal(SelectCharacter.selectableCharacters.TAILS, select.currentCharacter);
        Assert.True(select.tailsSelection.activeSelf && !select.sonicSelection.activeSelf);
        // The release between presses lets the second press count, landing on Sonic.
        Game.Type("down", "1", "down", "1");
        Assert.Equal(SelectCharacter.selectableCharacters.SONIC, select.currentCharacter);
        Game.Type("up", "1");
        Assert.Equal(SelectCharacter.selectableCharacters.KNUCKLES, select.currentCharacter);
        Assert.True(select.knucklesSelection.activeSelf && !select.tailsSelection.activeSelf && !select.sonicSelection.activeSelf);
        // Jump confirms the highlighted Knuckles and starts the cutscene with that character.
        Game.Type("jump", "1");
        Assert.Equal("Intro Cutscene", Engine.sceneName);
        Assert.Equal("Knuckles", Game.Find<CutsceneCharacter>().name);
    }
}
