using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// 'PlayerPurchaseManager' class it takes all the purchasable itemInfos from componentList, 
/// gives UnlockRandomCharacter at particular level ect.,
///'PlayerPurchaseManager' class really helps to solve ItemInfo UI scorllview issue 
///</summary>
public class PlayerPurchaseManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys; renaming any of them loses players' saved choices.
    /// </summary>
    public const string CLOCK_SELECT = "keyClockSelect";

    public const string CURRENT_HAMMER = "CURRENT_HAMMER";
    public const string CURRENT_PLATFORM = "CURRENT_PLATFORM";
    public const string CURRENT_BALL = "CURRENT_BALL";
    public static PlayerPurchaseManager Instance;

    public GameObject playerCharacterHolder;
    public GameObject[] purchasableItems;

    public Jersey currentJersey;
    public CharacterSprites currentChar;

    /// <summary>
    /// 'randomCharacterUniquelist' list is a list of indexes which will tell us which ItemInfo is PURCHASED OR NOT
    /// we will take iTEMInfo items and store in a array or GameObject from there we can get there gameObject[itemInfo].name and match with our list clockLsit so if any on 3 items off list have perticular name then we can decide to show specific character is purchased or not
    /// </summary>
    private List<int> randomCharacterUniquelist = new List<int>();

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        StartCoroutine(InitObjects());
    }
    /// <summary>
    /// 'InitObjects' Init first proper allocation of all items prior of showing puArchase Page
    /// </summary>
    private IEnumerator InitObjects()
    {
        yield return new WaitForEndOfFrame();
        // Makes sure the default hammer and platform are owned.
        IStore.Give("hammer0", 1);
        IStore.Give("platform0", 1);
    }

    /// <summary>
    /// Get last select player gameObject from all ItemInfos
    /// </summary>
    /// <param name="KEY_PLAYER">Key player.</param>
    /// <param name="leftSide">If set to <c>true</c> left side.</param>
    public void GetLastSelectedPlayer(string KEY_PLAYER, bool leftSide = true)
    {
        string playerObjName = PlayerPrefs.GetString(KEY_PLAYER);
        if (playerObjName != string.Empty)
        {
            for (int i = 0; i < purchasableItems.Length; i++)
            {
                GameObject go = purchasableItems[i];
                if (playerObjName == go.name)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Invoke function reponsible for unlock new character from bonus currency
    /// invoked in BonusCurrency.cs and its only responsible for the automatic unlock new character from bonuscurrency ballance 
    /// </summary>
    public void UnlockRandomCharacter()
    {
        // Check if there are purchaseable characters that haven't been purchased
        randomCharacterUniquelist.Clear();

        // Collects the indexes of all items not yet purchased, so the random pick only lands on
        // locked items.
        for (int i = 0; i < purchasableItems.Length; i++)
        {
            if (!IStore.IsPurchased(purchasableItems[i].name))
            {
                randomCharacterUniquelist.Add(i);
            }
        }

        // Nothing is left to unlock, so no pick is made.
        if (randomCharacterUniquelist.Count == 0)
        {
            return;
        }

        // Get a random index from the uniquelist to set the character to be unlocked
        int x = Random.Range(0, randomCharacterUniquelist.Count);

        // Cache the chosen character item
        GameObject chosenChar = purchasableItems[randomCharacterUniquelist[x]];

        if (!IStore.IsPurchased(chosenChar.name))
        {
            // 50 is the bonus unlock threshold, the same value the button visibility checks use.
            if (IStore.GetBalance("vc") >= 50)
            {
                BonusCurrency.Instance.UnlockCharacter(chosenChar);
            }
        }
    }
    /// <summary>
    /// Select ItemInfo from ItemInfos
    /// </summary>
    /// <param name="playerInfo">Player info.</param>
    public static void SelectPlayer(PlayerInfo playerInfo)
    {
        // Only takes effect while the purchase page exists.
        if (PurchasePage.Instance)
        {
            Manager.currentBaseIndex = playerInfo.index;
            PlayerPrefs.SetInt(CLOCK_SELECT, playerInfo.index);
        }
    }

    private void OnEnable()
    {
        // Subscribes while enabled and unsubscribes in OnDisable, so a disabled manager never
        // reacts to balance changes.
        StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
    }

    private void OnDisable()
    {
        StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
    }

    /// <summary>
    /// Invoke at the time vc( bonus virtual currency ) balance changes
    /// </summary>
    /// <param name="vc">Vc.</param>
    /// <param name="balance">New balance.</param>
    /// <param name="amountAdded">Amount added.</param>
    private void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
    {
        if (BonusCurrency.Instance)
        {
            // The button is hidden first and shown again only when every condition holds, so it
            // never stays visible after the balance falls below 50.
            BonusCurrency.Instance.unlockCharacterButton.SetActive(false);
        }

         // Check if the buy button should be shown
        if (BonusCurrency.Instance && !BonusCurrency.Instance.characterUnlockSuccess.activeSelf &&
            IStore.GetBalance("vc") >= 50 && IsCharactersAvailable())
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(true);
        }
    }

    private void EnableAll()
    {
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(1).gameObject.SetActive(true);
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(2).gameObject.SetActive(true);
        BonusCurrency.Instance.unlockCharacterButton.transform.GetChild(3).gameObject.SetActive(true);
    }

    //Just check at the start of game
    public void CheckToShowPlayer()
    {
        // Applies the same visibility rules as OnCurrencyBalanceChanged, checked once when the
        // game starts.
        if (BonusCurrency.Instance)
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(false);
        }

        // Check if the buy button should be shown
        if (BonusCurrency.Instance && !BonusCurrency.Instance.characterUnlockSuccess.activeSelf &&
            IStore.GetBalance("vc") >= 50 && IsCharactersAvailable())
        {
            BonusCurrency.Instance.unlockCharacterButton.SetActive(true);
            UnlockCharacterAnim();
        }
    }

    private void UnlockCharacterAnim()
    {
    }

    /// <summary>
    /// True while at least one purchasable item is still locked.
    /// </summary>
    private bool IsCharactersAvailable()
    {
        for (int i = 0; i < purchasableItems.Length; i++)
        {
            GameObject ch = purchasableItems[i];
            if (!IStore.IsPurchased(ch.name))
            {
                return true;
            }
        }

        return false;
    }
}
