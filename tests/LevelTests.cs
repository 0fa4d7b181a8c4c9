/*
 * Checks level loading through the loading scene, and the Missions text that is typed out over
 * time and then hidden. Engine.Scene registers the scenes the loader can reach. Label builds a
 * Missions object whose TextMesh and AudioSource sit on the same object it hides.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class LevelTests
{
    static Missions Label()
    {
        var label = Make("Label");
        var missions = label.AddComponent<Missions>();
        missions.missionTextMesh = label.AddComponent<TextMesh>();
        missions.audioSource = label.AddComponent<AudioSource>();
        return missions;
    }

    [Fact]
    public void LevelButtonLoadsTheLevelThroughTheLoadingBar()
    {
        Image bar = null;
        // Scene 1 is registered as the loading scene with a bar Image; bar is captured so the test
        // can read its fill after the scene is built.
        Engine.Scene(1, "loading", () =>
        {
            var loading = Make("Bar");
            loading.AddComponent<RectTransform>();
            bar = loading.AddComponent<Image>();
            loading.AddComponent<loadingbar>();
        });
        Engine.Scene(5, "level5", () => Make("Roller"));
        Load(0);

        // selectLevel(5) goes to the loading scene first. The bar reads 0.25 after 0.04 s, and
        // level 5 is loaded by 0.1 s.
        Add<LevelSelection1>("Menu").selectLevel(5);
        Assert.Equal("loading", Application.loadedLevelName);
        Engine.Run(0.04f);
        Assert.Equal(0.25f, bar.fillAmount);
        Engine.Run(0.06f);
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal("level5", Application.loadedLevelName);
    }

    [Fact]
    public void BriefingOfTheSceneIsTypedLetterByLetterThenHidden()
    {
        Load(5);
        var missions = Label();
        // Scene 5 types its own briefing with no call: four letters after 0.5 s, the full text by
        // 6.7 s, still shown then and hidden by 6.9 s.
        Engine.Run(0.5f);
        Assert.Equal("Smoo", missions.missionTextMesh.text);
        Engine.Run(6.2f);
        Assert.Equal("Smoothen the mud operating the \nRoller vehicle.", missions.missionTextMesh.text);
        Assert.True(missions.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(missions.gameObject.activeSelf);
    }

    [Fact]
    public void OutsideTheBriefingScenesOnlyTheGivenMessagesAreTyped()
    {
        Load(17);
        var missions = Label();
        // Scene 17 has no briefing of its own, so a full second passes with nothing typed.
        Engine.Run(1);
        Assert.Equal("", missions.missionTextMesh.text);

        // The 0.1 s delay passes and Go is typed within 0.3 s; the label hides by 2.4 s.
        missions.StartMissionMessage(0.1f, "Go");
        Engine.Run(0.3f);
        Assert.Equal("Go", missions.missionTextMesh.text);
        Engine.Run(2.1f);
        Assert.False(missions.gameObject.activeSelf);

        Load(18);
        missions = Label();
        // With no arguments, scene 18 supplies its own text, fully typed by 4.3 s and hidden
        // between 9.0 s and 9.3 s.
        missions.StartMissionMessage();
        Engine.Run(4.3f);
        Assert.Equal("Criminal is Breaking Out his Gang Members", missions.missionTextMesh.text);
        Engine.Run(4.7f);
        Assert.True(missions.gameObject.activeSelf);
        Engine.Run(0.3f);
        Assert.False(missions.gameObject.activeSelf);
    }
}
