/*
 * Plays the game scene without a device: each xUnit test builds a new Scene through Play and then
 * drives it as a player would, by entering the chest trigger, drawing cards, opening and closing
 * the cards screens or wrecking the building and the vehicle. It then checks scene fields, the
 * counts and rewards kept in PlayerPrefs, or the console output. Counts and Fill read and write
 * the four per-set card counts under the keys Card0 to Card3.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine, PlayerPrefs and the managers' ins are static: one class, so its tests run one at a
/// time, each on a new scene with empty PlayerPrefs.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Android is restored to LinuxPlayer because the permissions test switches the platform,
        // and the next test must not start on Android.
        Engine.NewScene();
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
    }

    static Scene Play()
    {
        var scene = new Scene();
        // A tenth of a second of frames runs every behaviour's Start, such as QuestManager setting
        // ins and finding the player, before a test acts.
        Engine.Run(0.1f);
        return scene;
    }

    /// <summary>
    /// A set that was never written reads as 0, so after DeleteAll a new scene gives { 0, 0, 0, 0
    /// }.
    /// </summary>
    static int[] Counts() => Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("Card" + i)).ToArray();

    static void Fill(params int[] counts)
    {
        // Only as many sets as are passed are written: Fill(1) sets Card0 to 1 and leaves Card1 to
        // Card3 at 0.
        for (int i = 0; i < counts.Length; i++)
            PlayerPrefs.SetInt("Card" + i, counts[i]);
    }

    [Fact]
    public void StoragePermissionsAreAskedOnAndroidWhenWriteIsNotHeld()
    {
        // Debug.Log writes to Console here, so the log can be counted. Said counts the occurrences
        // of a text by splitting on it: "a x a" split on "a" gives 3 pieces, so 2.
        var log = new StringWriter();
        System.Console.SetOut(log);
        int Said(string text) => log.ToString().Split(text).Length - 1;

        Play();
        Assert.Equal(0, Said("permissions"));

        Application.platform = RuntimePlatform.Android;
        // AndroidPermissionsManager keeps its granted set in a static field that NewScene does not
        // clear. The third pass, with Allow false, therefore starts with the permission already
        // held, and the test expects two messages of each kind from the three passes.
        foreach (bool allow in new[] { false, true, false })
        {
            AndroidPermissionsManager.Allow = allow;
            Engine.NewScene();
            Play();
        }
        Assert.Equal(2, Said("permissions denied"));
        Assert.Equal(2, Said("permissions granted"));
    }

    [Fact]
    public void PlayerEnteringTheChestDrawsOneToThreeCards()
    {
        var scene = Play();
        // Building has a BoxCollider, which GetComponent<Collider> finds as a subclass. A collider
        // that is not the player's must leave the trigger and the main canvas untouched.
        scene.ChestTrigger.SendMessage("OnTriggerEnter", scene.Building.GetComponent<Collider>());
        Assert.True(scene.ChestTrigger.activeSelf);
        Assert.True(scene.Quests.MainCanvas.activeSelf);

        scene.ChestTrigger.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
        Assert.False(scene.Quests.MainCanvas.activeSelf);
        Assert.False(scene.Quests.mapPnl.enabled);
        Assert.Equal("Untagged", scene.Player.tag);
        Assert.False(scene.ChestTrigger.activeSelf);
        // The 15 seconds give the draw time to finish before the counts and the chest button are
        // read.
        Engine.Run(15);
        Assert.InRange(Counts().Sum(), 1, 3);
        Assert.True(scene.Cards.BtnOnChestCanvas.activeSelf);
    }

    [Fact]
    public void DrawFillsOnlyTheMissingSetAndStopsWhenAllAreFull()
    {
        var scene = Play();
        // Only set 3 lacks a card (2 of 3), so a draw of 3 must add just that one and end at { 1,
        // 2, 3, 3 }.
        Fill(1, 2, 3, 2);
        scene.Cards.CollectCards(3);
        Engine.Run(15);
        Assert.Equal(new[] { 1, 2, 3, 3 }, Counts());
        Assert.Equal("3 / 3", scene.Cards.CardsInfo[3].text);
        Assert.True(scene.Cards.CardCollectionCompletedEffect[3].activeSelf);
        Assert.True(scene.Cards.BtnOnChestCanvas.activeSelf);

        scene.Cards.BtnOnChestCanvas.SetActive(false);
        // With every set full, the button is expected back at once and no count changes even after
        // 5 more seconds.
        scene.Cards.CollectCards(1);
        Assert.True(scene.Cards.BtnOnChestCanvas.activeSelf);
        Engine.Run(5);
        Assert.Equal(new[] { 1, 2, 3, 3 }, Counts());
    }

    [Fact]
    public void CompletedSetsGrantTheirRewardsOnceAcrossScenes()
    {
        var scene = Play();
        // Completing all sets must raise the 100 health and 50 mana set in Scene to 200 and 150,
        // and store them with the three unlocks.
        Fill(scene.Cards.MaxCardsNeeded);
        scene.Cards.CloseCanvas();
        Assert.Equal(200, scene.Status.maxHealth);
        Assert.Equal(150, scene.Status.maxMana);
        Assert.Equal(new[] { 200, 150, 1, 1, 1 }, new[] { "HP", "MP", "FreeMode", "SK_Lion (1)", "SK_Lion (2)" }.Select(k => PlayerPrefs.GetInt(k)));

        // PlayerPrefs survive NewScene and are cleared only in the constructor. The rebuilt Scene
        // resets maxHealth to 100, so a reward that was already granted must not be applied again.
        Engine.NewScene();
        scene = Play();
        Assert.Equal(100, scene.Status.maxHealth);
        Assert.Equal(200, PlayerPrefs.GetInt("HP"));
        Assert.True(scene.Cards.CardCollectionCompletedEffect[0].activeSelf);
    }

    [Fact]
    public void InfoScreenHidesTheGameWhileUpAndKeepsCompletedEffectsOn()
    {
        var scene = Play();
        Fill(1);
        void Shows(bool game)
        {
            Assert.Equal(!game, scene.Cards.InfoPanel.activeSelf);
            Assert.Equal(game, scene.Quests.MainCanvas.activeSelf);
            Assert.Equal(game, scene.Quests.mapPnl.enabled);
            Assert.Equal(game ? "Player" : "Untagged", scene.Player.tag);
            Assert.True(scene.Cards.CardCollectionCompletedEffect[0].activeSelf);
        }
        // Two rounds check that closing restores everything and that a second opening still works.
        // After both, maxHealth is expected at 200: set 0's reward is applied once, not once per
        // close.
        for (int i = 0; i < 2; i++)
        {
            scene.Cards.OpenCardsCanvas();
            Shows(false);
            scene.Cards.CloseCanvas();
            Shows(true);
        }
        Assert.Equal(200, scene.Status.maxHealth);
    }

    [Fact]
    public void BuildingCollapsesOnceAndCountsForQuest12()
    {
        var scene = Play();
        // Quest 12 needs 2 objects, so one building wrecked twice must count as a single object
        // and keep the quest open.
        scene.Quests.currentQuest = 12;
        var position = scene.Building.transform.position;
        Scene.Wreck(scene.Building);
        Scene.Wreck(scene.Building);
        var body = scene.Building.GetComponent<Rigidbody>();
        Assert.True(body.useGravity && !body.isKinematic);
        Assert.False(scene.Building.GetComponent<BoxCollider>().enabled);
        // FindGameObjectWithTag finds only active objects, and the dust storm starts inactive, so
        // this shows it was switched on.
        Assert.True(GameObject.FindGameObjectWithTag("Dust"));
        Assert.Equal(1, scene.Quests.objectDestroyed);
        Assert.Equal(50, scene.Quests.currentExp);
        Assert.Equal(150, scene.Quests.currentScore);

        // Run(6.8f) and then Run(0.4f) take the building from 6.8 to 7.2 seconds after the wreck.
        // It must still stand, back at its starting position, at the first check and be destroyed
        // by the second.
        Engine.Run(6.8f);
        Assert.True(scene.Building);
        Assert.Equal(position, scene.Building.transform.position);
        Engine.Run(0.4f);
        Assert.False(scene.Building);
    }

    [Fact]
    public void VehicleIsRemovedAndCountsForQuest8()
    {
        var scene = Play();
        Scene.Wreck(scene.Vehicle);
        Assert.True(scene.Vehicle.GetComponent<DestroyObjectC>().enabled);
        Assert.False(scene.Vehicle.GetComponent<PatrollingAiC>().enabled);
        Assert.Equal(100, scene.Quests.currentScore);
        Assert.Equal(1, scene.Quests.objectDestroyed);
        // The experience is expected somewhere from 30 to 59, so only the range is checked.
        Assert.InRange(scene.Quests.currentExp, 30, 59);
        Engine.Run(3.1f);
        Assert.False(scene.Vehicle);
    }

    [Fact]
    public void QuestIsDoneWhenItsNumberOfObjectsIsReached()
    {
        var scene = Play();
        // Quest 8 needs 2 objects. Starting at 1, the building's wreck must leave the quest at 8,
        // and the vehicle's brings it to 2, which moves to quest 9 and resets the count.
        scene.Quests.objectDestroyed = 1;
        Scene.Wreck(scene.Building);
        Assert.Equal(8, scene.Quests.currentQuest);
        Scene.Wreck(scene.Vehicle);
        Assert.Equal(9, scene.Quests.currentQuest);
        Assert.Equal(0, scene.Quests.objectDestroyed);
    }
}
