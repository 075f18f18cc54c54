using UnityEngine;

/// <summary>
/// Keeps the current quest, score and experience, and the scene objects that the other scripts share.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager ins;
    public GameObject MainCanvas, MainCam, DustStorm;
    public Canvas mapPnl;
    public int currentQuest, objectDestroyed, currentScore, currentExp;
    /// <summary>
    /// How many objects each quest needs destroyed, indexed by quest; 0 for a quest that counts none.
    /// </summary>
    public int[] ObjectsToDestroy;
    GameObject Player;

    void Start()
    {
        ins = this;
        Player = GameObject.FindGameObjectWithTag("Player");
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
    }

    /// <summary>
    /// The cards screens untag the player while they are up, and tag it again when they close.
    /// </summary>
    public void TagPlayer(bool tagged)
    {
        Player.tag = tagged ? "Player" : "Untagged";
    }

    public void GainExp(int exp)
    {
        currentExp += exp;
    }

    public void CheckQuestProgress()
    {
        if (ObjectsToDestroy[currentQuest] > 0 && objectDestroyed >= ObjectsToDestroy[currentQuest])
        {
            print("Quest " + currentQuest + " done");
            currentQuest++;
            objectDestroyed = 0;
        }
    }
}
