// The engine's part: builds the scene that the editor would, then plays it.
using UnityEngine;
using UnityEngine.UI;

/// <summary>The scene's objects, with the fields that the scripts read set as in the editor.</summary>
public class Scene
{
    public GameObject Player, ChestTrigger, Building, Vehicle;
    public StatusC Status;
    public QuestManager Quests;
    public CardsManager Cards;

    /// <summary>
    /// An inactive object is skipped by Engine.Run, so its behaviours get no Start or Update.
    /// FindGameObjectWithTag does not find it either until something activates it.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public Scene()
    {
        // The tag lets QuestManager.Start find the player with FindGameObjectWithTag. The 100 and
        // 50 are the base values that card rewards add to.
        Player = new GameObject("Player") { tag = "Player" };
        Player.AddComponent<BoxCollider>();
        Status = Player.AddComponent<StatusC>();
        Status.maxHealth = 100;
        Status.maxMana = 50;

        // QuestManager sets its static ins only in Start, which runs on the first frame of
        // Engine.Run, so scripts that use ins must wait for that frame.
        Quests = new GameObject("QuestManager").AddComponent<QuestManager>();
        Quests.MainCanvas = new GameObject("MainCanvas");
        Quests.MainCam = new GameObject("MainCamera");
        Quests.MainCam.AddComponent<RFX4_CameraShake>();
        Quests.mapPnl = new GameObject("Map").AddComponent<Canvas>();
        Quests.DustStorm = Inactive("DustStorm");
        Quests.DustStorm.tag = "Dust";
        // Thirteen entries make quests 0 to 12 valid indexes. Only quests 8 and 12 need objects (2
        // each), and every other entry is 0, which CheckQuestProgress never completes.
        Quests.ObjectsToDestroy = new int[13];
        Quests.ObjectsToDestroy[8] = 2;
        Quests.ObjectsToDestroy[12] = 2;
        Quests.currentQuest = 8;

        Cards = new GameObject("CardsManager").AddComponent<CardsManager>();
        for (int i = 0; i < 4; i++)
        {
            Cards.Cards[i] = Inactive("Card" + i);
            Cards.CardsInfo[i] = new GameObject("CardInfo" + i).AddComponent<Text>();
            Cards.CardCollectionCompletedEffect[i] = Inactive("Completed" + i);
        }
        Cards.MaxCardsNeeded = new[] { 1, 2, 3, 3 };
        Cards.CardsCanvas = Inactive("CardsCanvas");
        Cards.InfoPanel = Inactive("InfoPanel");
        Cards.Chest = new GameObject("Chest");
        Cards.Chest.AddComponent<AudioSource>();
        // The lid becomes the chest's first child, reachable as Chest.transform.GetChild(0).
        new GameObject("ChestLid").AddComponent<Animator>().transform.SetParent(Cards.Chest.transform);
        Cards.OpenEffect = Inactive("OpenEffect");
        Cards.BtnOnChestCanvas = new GameObject("BtnOnChest");

        ChestTrigger = new GameObject("ChestTrigger");
        ChestTrigger.AddComponent<BoxCollider>();
        ChestTrigger.AddComponent<ChestItems>();

        Building = new GameObject("Building") { tag = "Building" };
        Building.AddComponent<Rigidbody>().isKinematic = true;
        Building.AddComponent<BoxCollider>();
        Building.AddComponent<ShakeObject>();
        var target = new GameObject("BuildingTarget");
        target.AddComponent<AudioSource>();
        Building.AddComponent<VehicleHealth>().PointingTarget = target;

        Vehicle = new GameObject("Vehicle") { tag = "Vehicle" };
        Vehicle.AddComponent<Rigidbody>().isKinematic = true;
        // Disabled, DestroyObjectC gets no Start from Engine.Run and so schedules no Destroy until
        // something enables it.
        Vehicle.AddComponent<DestroyObjectC>().enabled = false;
        Vehicle.AddComponent<PatrollingAiC>();
        Vehicle.AddComponent<VehicleHealth>().PointingTarget = new GameObject("VehicleTarget");
    }

    /// <summary>What a weapon does: takes the target's health to 0 and has it checked.</summary>
    public static void Wreck(GameObject target)
    {
        // Each target needs a VehicleHealth: without one GetComponent gives null and the next line
        // throws.
        var health = target.GetComponent<VehicleHealth>();
        health.Health = 0;
        health.CheckHealth();
    }
}

public static class Program
{
    public static void Main()
    {
        var scene = new Scene();
        // A tenth of a second is about five frames of 0.02 seconds, which is enough for every
        // behaviour's Start to run before the chest is entered.
        Engine.Run(0.1f);
        // SendMessage calls OnTriggerEnter by reflection on each of the trigger's components that
        // has one, passing the player's collider.
        scene.ChestTrigger.SendMessage("OnTriggerEnter", scene.Player.GetComponent<Collider>());
        // Fifteen seconds let any timed steps or coroutines started by the chest finish before the
        // card texts are read.
        Engine.Run(15);
        foreach (var info in scene.Cards.CardsInfo)
            Debug.Log("set progress: " + info.text);

        scene.Cards.OpenCardsCanvas();
        scene.Cards.CloseCanvas();
        Debug.Log("max HP " + scene.Status.maxHealth + ", max MP " + scene.Status.maxMana);
        foreach (string reward in new[] { "FreeMode", "SK_Lion (1)", "SK_Lion (2)" })
            Debug.Log(reward + ": " + PlayerPrefs.GetInt(reward));

        Scene.Wreck(scene.Building);
        Scene.Wreck(scene.Vehicle);
        // Eight seconds let the timed Destroys of both wrecked objects come due.
        Engine.Run(8);
        Debug.Log("score " + scene.Quests.currentScore + ", experience " + scene.Quests.currentExp
            + ", quest " + scene.Quests.currentQuest + ", destroyed " + scene.Quests.objectDestroyed
            + ", building left " + (bool)scene.Building + ", vehicle left " + (bool)scene.Vehicle);
    }
}
