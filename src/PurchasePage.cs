using System.Collections;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The 'PurchasePage' class responsible for player (hammers, platforms, ball) purchase page instance and
/// class's role is to select and de select items, scroll from left to right S
/// </summary>
public class PurchasePage : MonoBehaviour
{
    public static PurchasePage Instance;
    /// <summary>
    ///  hammer (red, yellow, blue) - lists  * support from PlayerInfo class from ItemInfo list
    /// </summary>
    public static List<GameObject> hammers = new List<GameObject>();
    /// <summary>
    /// platform (red, yellow, blue) lists without support from another class ItemInfo list 
    /// </summary>
    public static List<GameObject> platforms = new List<GameObject>();

    /// <summary>
    /// ball (red, yellow, blue) lists without support from another class ItemInfo list 
    /// </summary>
    public static List<GameObject> ballList = new List<GameObject>();

    /// <summary>
    /// Settable from the Inspector; 13 is the default item count.
    /// </summary>
    public int totalItem = 13;
    // Selected and Deselected items ( red, yellow, blue shades image color)
    public Sprite selectedItemSprite, deselectedItemSprite;
    // Balanace display at the top right corner of purchase page
    public UnityEngine.UI.Text UIStarBalance,UIStarShadow;
    // Hammer holder available to show in the purchasePage
    [UnityEngine.Serialization.FormerlySerializedAs("purchaseJerseyHolder")]
    public GameObject purchaseHammerHolder;
    // Platform holder available to show in front of purchasePage
    [UnityEngine.Serialization.FormerlySerializedAs("purchaseCharHolder")]
    public GameObject purchasePlatformHolder;
    public GameObject purchaseBallHolder;
    // this is the scroll view that is containing all char as child
    public UnityEngine.UI.ScrollRect platformScroll;
    // Items for remove ad purchase panel responsible for showing remove Ad panel
    public GameObject removeADButton, jerseyBar,faceBar,ballBar;
    /// bottom bar color selected
    public Color selectBarColor,deselectBarColor;
    // Reference of scroll view class - responsible for scroll from left to right in the scroll panel like analogue clock UI
    public UnityEngine.UI.ScrollRect scroll;

    // selected items gameObjects player info list
    PlayerInfo selectedChar;
    /// <summary>
    /// Those items are available at the front players holder( in the front of purchase page ) || cha, cha2, char 1 char2 jerysey and font tat available to use purchased items in the front of the scroll view
    /// </summary>
    public GameObject charSelect1, charSelect2, char1, char2, arrow, ruby;
    bool playPressed, scrollRightPressed, scrollLeftPressed;
    // initial scroll speed of scrollview
    float scrollSpeed = 0;
    /// <summary>
    /// Set on the way into gameplay so the next scene knows play started from the shop.
    /// </summary>
    public static bool fromPurchase = false;
    // background and ground image for changing colors as a background
    public UnityEngine.UI.Image bgImage, ground;
    public Color[] bgColor, strokeColor;
    Rigidbody2D last;
    Rigidbody2D rb2d;

    #region Awake And Start : Unity Messenger
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        AdService.CheckToRemoveAd();
        // Clears entries left by a previous visit so CheckPlayers does not add each item twice.
        hammers.Clear();
        platforms.Clear();
        ballList.Clear();

        rb2d = GetComponent<Rigidbody2D>();
        
        StartCoroutine(InitStuffs());
    }

    /// <summary>
    /// Background stroke color defines the highlighted rigidbody color
    /// </summary>
    public void SelectBar(GameObject go)
    {
        //Load current platformscroll
        if (go == jerseyBar)
        {
            jerseyBar.GetComponent<UnityEngine.UI.Image>().color = selectBarColor;
            faceBar.GetComponent<UnityEngine.UI.Image>().color = deselectBarColor;
            ballBar.GetComponent<UnityEngine.UI.Image>().color = deselectBarColor;

            purchaseHammerHolder.SetActive(true);
            purchasePlatformHolder.SetActive(false);
            purchaseBallHolder.SetActive(false);

            // The scroll view is pointed at whichever holder is active, and its velocity is zeroed
            // so leftover momentum does not carry over.
            scroll.content = purchaseHammerHolder.GetComponent<RectTransform>();
            scroll.velocity = Vector2.zero;

            // The selected tab sits lower, at about y 385, while the others rise to 420.
            LeanTween.moveLocalY(jerseyBar, 385.0f, 0.1f);
            LeanTween.moveLocalY(faceBar, 420.0f, 0.1f);
            LeanTween.moveLocalY(ballBar, 420.0f, 0.1f);
        }
        else if (go == faceBar)
        {
            faceBar.GetComponent<UnityEngine.UI.Image>().color = selectBarColor;
            jerseyBar.GetComponent<UnityEngine.UI.Image>().color = deselectBarColor;
            ballBar.GetComponent<UnityEngine.UI.Image>().color = deselectBarColor;


            purchaseHammerHolder.SetActive(false);
            purchasePlatformHolder.SetActive(true);
            purchaseBallHolder.SetActive(false);

            scroll.content = purchasePlatformHolder.GetComponent<RectTransform>();
            scroll.velocity = Vector2.zero;


            LeanTween.moveLocalY(jerseyBar, 420.0f, 0.1f);
            LeanTween.moveLocalY(faceBar, 384.0f, 0.1f);
            LeanTween.moveLocalY(ballBar, 420.0f, 0.1f);
        }
        else if (go == ballBar)
        {
            ballBar.GetComponent<UnityEngine.UI.Image>().color = selectBarColor;
            faceBar.GetComponent<UnityEngine.UI.Image>().color = deselectBarColor;
            jerseyBar.GetComponent<UnityEngine.UI.Image>().color = deselectBarColor;

            purchaseHammerHolder.SetActive(false);
            purchasePlatformHolder.SetActive(false);
            purchaseBallHolder.SetActive(true);

            scroll.content = purchaseBallHolder.GetComponent<RectTransform>();
            scroll.velocity = Vector2.zero;


            LeanTween.moveLocalY(jerseyBar, 420.0f, 0.1f);
            LeanTween.moveLocalY(faceBar, 420.0f, 0.1f);
            LeanTween.moveLocalY(ballBar, 385.0f, 0.1f);
        }
    }

    /// <summary>
    /// Init
    /// </summary>
    /// <returns>The init.</returns>
    private IEnumerator InitStuffs()
    {
        // Waits for end of frame so item Start methods and the store are ready before their status
        // is read.
        yield return new WaitForEndOfFrame();
        CheckPlayers(purchaseHammerHolder, hammers);
        CheckPlayers(purchasePlatformHolder, platforms);        
        CheckPlayers(purchaseBallHolder, ballList);
    }

    /// <summary>
    /// PlayerSelectPressed
    /// </summary>
    /// <param name="go">Go.</param>
    public void PlayerSelectPressed(GameObject go)
    {
        charSelect1.transform.GetChild(1).gameObject.SetActive(false);
        charSelect2.transform.GetChild(1).gameObject.SetActive(false);

        go.transform.GetChild(1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Call from init @"initstuffs" to check all the available playerclass 
    /// </summary>
    /// <param name="holder">Holder.</param>
    /// <param name="items">Items.</param>
    private void CheckPlayers(GameObject holder, List<GameObject> items)
    {
        for (int i = 0; i < holder.transform.childCount; i++)
        {
            GameObject go = holder.transform.GetChild(i).gameObject;
            GameObject realGO = go;
            realGO.name = go.name;
            items.Add(realGO);

            // Child 0 is the default item and keeps its default look without a purchase check.
            if (i > 0)//except default char.
            {
                SetPlayerStatus(realGO.GetComponent<PlayerInfo>(), IStore.IsPurchased(realGO.name) ? true : false,false);
            }

            // An item whose index matches the saved choice for its type is reselected; with no
            // saved value GetInt returns 0, so index 0 is chosen.
            if (realGO.GetComponent<PlayerInfo>().myType == PType.PLATFORM &&
                realGO.GetComponent<PlayerInfo>().index == PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_PLATFORM))
            {
                // SetUnlock also writes the current index back to PlayerPrefs.
                realGO.GetComponent<PlayerInfo>().SetUnlock();
            }

            if (realGO.GetComponent<PlayerInfo>().myType == PType.HAMMER &&
                realGO.GetComponent<PlayerInfo>().index == PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_HAMMER))
            {
                realGO.GetComponent<PlayerInfo>().SetUnlock();
            }

            if (realGO.GetComponent<PlayerInfo>().myType == PType.BALL &&
                realGO.GetComponent<PlayerInfo>().index == PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_BALL))
            {
                realGO.GetComponent<PlayerInfo>().SetUnlock();
            }
        }
    }
    #endregion

    #region Frame's refreshing realtime stuff
    void Update()
    {
        // Reads the balance every frame so the display matches purchases and rewards at once.
        UIStarBalance.text = IStore.GetBalance("vc").ToString();
    }

    #endregion

    #region Set PlayerInfo from the purchase page and activate character 
    /// <summary>
    /// Sets the selected player.
    /// </summary>
    /// <param name="playerInfo">Player info.</param>
    public void SetSelectedPlayer(PlayerInfo playerInfo)
    {
        selectedChar = playerInfo;
    }

    /// <summary>
    /// Unlocks the this char.
    /// </summary>
    public void UnLockThisChar()
    {
        // remove price and display purchased items instance
        selectedChar.Unlock();
        // Rebuilds the hammer list after the unlock.
        hammers.Clear();
        CheckPlayers(purchaseHammerHolder, hammers);
        selectedChar.price.SetActive(false);
        selectedChar.lockedItemImage.SetActive(false);
        if (selectedChar.adUnlock != null)
        {
            selectedChar.adUnlock.SetActive(false);
        }
        //Color the item color
        selectedChar.itemImage.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Sets the player status.
    /// </summary>
    /// <param name="playerInfo">Player info.</param>
    /// <param name="isPurchased">If set to <c>true</c> is purchased.</param>
    public static void SetPlayerStatus(PlayerInfo playerInfo, bool isPurchased, bool changeSelected = true)
    {
        if (isPurchased)
        {
            playerInfo.itemImage.SetActive(true);
            // Nudges x by 0.0001 so the image's position changes.
            playerInfo.itemImage.transform.localPosition = new Vector3(playerInfo.itemImage.transform.localPosition.x + 0.0001f,
                playerInfo.itemImage.transform.localPosition.y,
                playerInfo.itemImage.transform.localPosition.z);
            playerInfo.price.SetActive(false);
            playerInfo.lockedItemImage.SetActive(false);
            if (playerInfo.adUnlock != null)
            {
                playerInfo.adUnlock.SetActive(false);
            }
            //Color the item color
            playerInfo.itemImage.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            //Color the item color
            playerInfo.itemImage.GetComponent<UnityEngine.UI.Image>().color = new Color(0.4f, 0.4f, 0.4f, 1);
            playerInfo.itemImage.SetActive(true);
            playerInfo.price.SetActive(true);
            playerInfo.lockedItemImage.SetActive(true);
        }
    }

    /// <summary>
    /// Start the play at purchase page from Manager.cs -> Level
    /// </summary>
    public void StartPlay()
    {
        // Guards against double taps loading the gameplay level twice.
        if (playPressed)
        {
            return;
        }
        playPressed = true;
        fromPurchase = true;
        GlobalData.playFromPurchase = true;
        Navigation.Instance.LoadLevel("GamePlay");
    }

    /// <summary>
    /// The remove-ad button: buys the ad removal through the store.
    /// </summary>
    public void RemoveAdPressed()
    {
        Soomla.Store.StoreInventory.BuyItem(IStoreIDS.REMOVE_AD);
    }
    #endregion

    void OnTriggerEnter2D(Collider2D col)
    {
        last = col.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Raises the scroll right event.
    /// </summary>
    public void ScrollRight()
    {
        scrollLeftPressed = false;
        scrollSpeed = 0;
        // The two scroll directions are exclusive; pressing one clears the other and resets the
        // speed to 0.
        scrollRightPressed = !scrollRightPressed;
    }

    /// <summary>
    /// Raises the scroll left event.
    /// </summary>
    public void ScrollLeft()
    {
        scrollRightPressed = false;
        scrollSpeed = 0;
        scrollLeftPressed = !scrollLeftPressed;
    }
}
