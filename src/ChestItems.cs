/*
 * When the player enters this trigger, hides the main interface, asks CardsManager for one to
 * three random cards, and deactivates the chest so it opens once.
 */
using UnityEngine;

public class ChestItems : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            QuestManager.ins.MainCanvas.SetActive(false);
            QuestManager.ins.mapPnl.enabled = false;
            QuestManager.ins.TagPlayer(false);
            // The upper bound is excluded, giving 1 to 3 draws.
            int RandomChestReward = Random.Range(1, 4);
            CardsManager.ins.CollectCards(RandomChestReward);

            gameObject.SetActive(false);
        }

    }
}
