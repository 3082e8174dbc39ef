using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts logged game events in PlayerPrefs, one count per quest. When a count reaches its target
/// the quest is done: the count starts again, the reward is added to the pending reward and the
/// quest popup opens. Closing that popup pays the pending reward through GiveQuestReward.
/// </summary>
public static class QuestService
{
    public const string QUEST_REWARD = "quest_Reward";

    // Quest key: { target count, reward in currency }.
    private static Dictionary<string, int[]> QUESTS = new Dictionary<string, int[]>()
    {
        { "quest_GamePlayed", new int[] { 10, 20 } },
        { "quest_GamePlayedShuffle", new int[] { 5, 20 } },
        { "quest_SecondsInTime", new int[] { 300, 25 } },
        { "quest_StarCollected", new int[] { 50, 20 } },
        { "quest_PinHitInShuffle", new int[] { 100, 20 } },
        { "quest_BottleDestroyedWhack", new int[] { 50, 15 } },
        { "quest_BottleDestroyedVanish", new int[] { 50, 15 } },
        { "quest_BulbDestroyedWhack", new int[] { 50, 15 } },
        { "quest_BulbDestroyedVanish", new int[] { 50, 15 } }
    };

    public static void SendGameplayEvent()
    {
        Log("quest_GamePlayed", 1);
    }

    public static void SendGameplayEventForShuffle()
    {
        Log("quest_GamePlayedShuffle", 1);
    }

    public static void SendSecPassEvent(int seconds)
    {
        Log("quest_SecondsInTime", seconds);
    }

    public static void LogStarCollectData()
    {
        Log("quest_StarCollected", 1);
    }

    public static void LogPinHitInShuffleData()
    {
        Log("quest_PinHitInShuffle", 1);
    }

    public static void LogBottleDestroyDataWhack()
    {
        Log("quest_BottleDestroyedWhack", 1);
    }

    public static void LogBottleDestroyDataVanish()
    {
        Log("quest_BottleDestroyedVanish", 1);
    }

    public static void LogBulbDestroyDataWhack()
    {
        Log("quest_BulbDestroyedWhack", 1);
    }

    public static void LogBulbDestroyDataVanish()
    {
        Log("quest_BulbDestroyedVanish", 1);
    }

    private static void Log(string quest, int amount)
    {
        int count = PlayerPrefs.GetInt(quest) + amount;
        if (count >= QUESTS[quest][0])
        {
            count = 0;
            PlayerPrefs.SetInt(QUEST_REWARD, PlayerPrefs.GetInt(QUEST_REWARD) + QUESTS[quest][1]);
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.quest_complete)), string.Empty, Notification.TYPE.QUEST_COMPLETE);
        }
        PlayerPrefs.SetInt(quest, count);
    }

    /// <summary>
    /// Pays the pending reward and replays the reward particle.
    /// </summary>
    public static void GiveQuestReward()
    {
        int reward = PlayerPrefs.GetInt(QUEST_REWARD);
        PlayerPrefs.SetInt(QUEST_REWARD, 0);
        PurchaseAnim.Instance.GiveCurrency(reward);
        Manager.Instance.questRewardParticle.SetActive(false);
        Manager.Instance.questRewardParticle.SetActive(true);
    }
}
