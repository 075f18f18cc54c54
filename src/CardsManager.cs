/*
 * Runs the chest-opening card collection. CollectCards picks a random card type still below its
 * target. The CardCollected coroutine then plays the chest animation and adds one to that type's
 * count, saved in PlayerPrefs under "Card"+index. It then either calls CollectCards again with one
 * fewer draw or re-enables the chest button. UpdateStatus shows each count against MaxCardsNeeded
 * and grants a type's reward the first time it reaches its target, and the arrays Cards,
 * CardsInfo, CardCollectionCompletedEffect and MaxCardsNeeded share the card index 0 to 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardsManager : MonoBehaviour
{
    public GameObject[] Cards = new GameObject[4];
    public Text[] CardsInfo = new Text[4];
    public GameObject CardsCanvas, InfoPanel;
    public GameObject Chest, OpenEffect, BtnOnChestCanvas;
    /// <summary>
    /// Static instance set in Start; ChestItems reaches this manager through it.
    /// </summary>
    public static CardsManager ins;
    public GameObject[] CardCollectionCompletedEffect = new GameObject[4];
    public int[] MaxCardsNeeded = new int[4];
    GameObject Player;
    StatusC stat;

    /// <summary>
    /// Draws still left in the current chest sequence; CardCollected decrements it before each next
    /// draw.
    /// </summary>
    int TotalCards;
    void Start()
    {
        ins = this;
        Player = GameObject.FindGameObjectWithTag("Player");
        stat = Player.GetComponent<StatusC>();
        UpdateStatus();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CollectCards(int NoOfCards)
    {
        // Saved so CardCollected can continue the sequence from this count.
        TotalCards = NoOfCards;
        print(NoOfCards);
        BtnOnChestCanvas.SetActive(false);
        if (!CardsCanvas.activeSelf)
        {
            QuestManager.ins.MainCam.SetActive(false);
            CardsCanvas.SetActive(true);
        }

        // All types are checked first: if every count already meets its target there is nothing to
        // draw, and the random retry below would otherwise keep recursing.
        bool anyCardMissing = false;
        for (int i = 0; i < MaxCardsNeeded.Length; i++)
        {
            if (PlayerPrefs.GetInt("Card" + i) < MaxCardsNeeded[i])
                anyCardMissing = true;
        }
        if (!anyCardMissing)
        {
            BtnOnChestCanvas.SetActive(true);
            UpdateStatus();
            return;
        }

        // The int overload of Random.Range excludes the upper bound, so this yields 0 to 3.
        int RandomCard = Random.Range(0, 4);
        int CollectedCount = PlayerPrefs.GetInt("Card" + RandomCard);

        // A full type is retried with the same NoOfCards, so a draw only lands on a type still
        // missing; the check above guarantees one exists.
        if (CollectedCount < MaxCardsNeeded[RandomCard])
        {
            // Only the final draw passes isLast true, which ends the sequence instead of drawing
            // again.
            if (NoOfCards == 1)
            {
                StartCoroutine(CardCollected(RandomCard, true));
            }
            else
                StartCoroutine(CardCollected(RandomCard, false));
        }
        else
            CollectCards(NoOfCards);
    }

    /// <summary>
    /// Each card takes 1.6 + 0.2 + 2.7 = 4.5 seconds. For example, CollectCards(3) draws a card,
    /// then CollectCards(2), then CollectCards(1) with isLast true, which restores the chest
    /// button.
    /// </summary>
    IEnumerator CardCollected(int card, bool isLast)
    {

        Chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open", true);
        Chest.GetComponent<AudioSource>().Play();
        OpenEffect.SetActive(true);
        yield return new WaitForSeconds(1.6f);
        Cards[card].SetActive(true);
        PlayerPrefs.SetInt("Card" + card, PlayerPrefs.GetInt("Card" + card) + 1);

        yield return new WaitForSeconds(0.2f);
        Chest.transform.GetChild(0).GetComponent<Animator>().SetBool("open", false);



        yield return new WaitForSeconds(2.7f);

        if (!isLast)
        {
            // The shown card is hidden before the next draw so only one card is visible at a time.
            Cards[card].SetActive(false);
            TotalCards--;
            CollectCards(TotalCards);
        }
        else
        {
            BtnOnChestCanvas.SetActive(true);
            UpdateStatus();
        }

    }

    void UpdateStatus()
    {
        for (int i = 0; i < CardsInfo.Length; i++)
        {
            int CardsNoOfCurrentCard = PlayerPrefs.GetInt("Card" + i);
            // Builds each label as count over target, e.g. 2 saved cards with a target of 5 gives
            // "2 / 5".
            CardsInfo[i].text = CardsNoOfCurrentCard.ToString() + " / " + MaxCardsNeeded[i].ToString();
            // The inactive-effect test skips the reward check while the effect already shows, and
            // the "R" key stops the reward repeating in later sessions.
            if (CardsNoOfCurrentCard >= MaxCardsNeeded[i] && !CardCollectionCompletedEffect[i].activeSelf)
            {
                if (PlayerPrefs.GetInt("R" + i) != 1)
                    CheckForReward(i);
                CardCollectionCompletedEffect[i].SetActive(true);
            }
            else if (CardsNoOfCurrentCard < MaxCardsNeeded[i])
                CardCollectionCompletedEffect[i].SetActive(false);



        }
    }
    public void CloseCanvas()
    {
        UpdateStatus();
        if (CardsCanvas.activeSelf)
            CardsCanvas.SetActive(false);


        if (InfoPanel.activeSelf)
            InfoPanel.SetActive(false);

        QuestManager.ins.MainCanvas.SetActive(true);

        QuestManager.ins.mapPnl.enabled = true;
        QuestManager.ins.TagPlayer(true);
        QuestManager.ins.MainCam.SetActive(true);
    }

    public void OpenCardsCanvas()
    {
        if (CardsCanvas.activeSelf)
            CardsCanvas.SetActive(false);
        InfoPanel.SetActive(true);
        QuestManager.ins.MainCanvas.SetActive(false);
        QuestManager.ins.mapPnl.enabled = false;
        QuestManager.ins.TagPlayer(false);

        if (!QuestManager.ins.MainCam.activeSelf)
            QuestManager.ins.MainCam.SetActive(true);




        UpdateStatus();
    }


    /// <summary>
    /// Grants a completed type's reward and sets its "R"+card key, which UpdateStatus reads so each
    /// reward is given once. Case 0 saves max health and mana raised by 100 each, then copies the
    /// saved values back into StatusC.
    /// </summary>
    void CheckForReward(int card)
    {
        switch (card)
        {
            case 0:
                {
                    PlayerPrefs.SetInt("HP", stat.maxHealth + 100);
                    stat.maxHealth = PlayerPrefs.GetInt("HP");
                    PlayerPrefs.SetInt("MP", stat.maxMana + 100);
                    stat.maxMana = PlayerPrefs.GetInt("MP");
                    PlayerPrefs.SetInt("R0", 1);
                }
                break;
            case 1:
                {
                    PlayerPrefs.SetInt("FreeMode", 1);
                    PlayerPrefs.SetInt("R1", 1);
                }
                break;
            case 2:
                {
                    PlayerPrefs.SetInt("SK_Lion (1)", 1);
                    PlayerPrefs.SetInt("R2", 1);
                }
                break;
            case 3:
                {
                    PlayerPrefs.SetInt("SK_Lion (2)", 1);
                    PlayerPrefs.SetInt("R3", 1);
                }
                break;



        }
    }

}
