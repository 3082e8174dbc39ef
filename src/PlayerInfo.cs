using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player info contains containg all the player item related info and has functionality for changing the items and also checking ballance if player is enough ballance for unloc perticular 
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Not enought money delegate and function execute when player doesnt have the ballance at the time of purchase item
    /// </summary>
    public delegate void OnNotEnoughMoney();
    public static event OnNotEnoughMoney onNotEnoughMoney;

    /// <summary>
    /// The player button delegate helps other class to communicate with player info when player info instance is pressed
    /// </summary>
    public delegate void PlayButton(GameObject go);

    #region Inspector
    // if the item is selected show this image
    public Sprite selectedSprite;
    // if the item is not selected show this image
    public Sprite deslectedSprite;

    // bg image of item
    public Image bg;
    public GameObject playerParticle;
    // gameObject to instaiate when player in this type of items is destroyed
    public GameObject playerDestroyParticle;
    public SpriteRenderer playerMainSprite;

    // Item image
    public GameObject itemImage;
    // item price shows as a gameObject
    public GameObject price;
    // Locked item image gameObject present if item is  not purchesed
    public GameObject lockedItemImage;

    // Items bg color
    public Color bgColor;
    // Colors on the every pins in levels
    public Color levelColor;
    // Top bar color 
    public Color barColor;
    
    public GameObject adUnlock;

    public Image backdrop;
    public PType myType = PType.PLATFORM;
    public int index;

    #endregion

    // Use this for initialization
    void Start()
    {
        // Shows -1 when the store item has no virtual-item price.
        price.GetComponent<UnityEngine.UI.Text>().text = GetAmountForItem(this.gameObject.name) + " ";
    }

    /// <summary>
    /// Every time we press the player info this function execute and select item
    /// </summary>
    public void Select()
    {
        Buy();
    }

    /// <summary>
    /// Deselect all the items - hammers, platforms, balls
    /// </summary>
    public void DeselectAll()
    {
        // Only items of this item's own type are reset, so a selection in the other shop lists
        // stays as it is.
        if (myType == PType.HAMMER)
        {
            for (int i = 0; i < PurchasePage.hammers.Count; i++)
            {
                GameObject go = PurchasePage.hammers[i];
                PlayerInfo p = go.GetComponent<PlayerInfo>();
                p.bg.sprite = p.deslectedSprite;
                p.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }
        }
        else if (myType == PType.PLATFORM)
        {
            for (int i = 0; i < PurchasePage.platforms.Count; i++)
            {
                GameObject go = PurchasePage.platforms[i];
                PlayerInfo p = go.GetComponent<PlayerInfo>();
                p.bg.sprite = p.deslectedSprite;
                p.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }
        }
        else if (myType == PType.BALL)
        {
            for (int i = 0; i < PurchasePage.ballList.Count; i++)
            {
                GameObject go = PurchasePage.ballList[i];
                PlayerInfo p = go.GetComponent<PlayerInfo>();
                p.bg.sprite = p.deslectedSprite;
                p.bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }
        }
    }
    /// <summary>
    /// When player didnt have ballance to purchase
    /// </summary>
    public static void NotEnoughMoneyEvent()
    {
        if (onNotEnoughMoney != null)
        {
            onNotEnoughMoney();
        }
    }

    /// <summary>
    /// Records this item first so the ad reward handler knows which item to unlock.
    /// </summary>
    public void UnlockForAds()
    {
        PurchasePage.Instance.SetSelectedPlayer(this);
        AdScheme.Instance.ShowVideoAd(VideoType.UNLOCK_ITEM);
    }

    /// <summary>
    /// Unloack item from itemInfo and item can be use by player
    /// </summary>
    [HideInInspector]
    public void Unlock()
    {
        // Unlock grants the item with no currency check; it is meant for the ad reward path.
        IStore.Give(this.gameObject.name, 1);
        PlayerPurchaseManager.SelectPlayer(this);
        backdrop.color = bgColor;
        PurchasePage.SetPlayerStatus(this, true);
        DeselectAll();

        bg.sprite = selectedSprite;

        bg.transform.localScale = new Vector3(1.75f, 1.75f, 1);

        SetCurrentItems();
        itemImage.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        // Shows PopUp when new character has successfully purchased
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), Notification.TYPE.SUCCESS);
        // The sound is delayed by 1 s.
        Invoke("PlaySound", 1);
    }

    /// <summary>
    /// Play Sound after purchase itemInfo successfully
    /// </summary>
    /// 
    private void PlaySound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);
    }

    /// <summary>
    /// Set unloack item from 'itemInfo' by taking particular item index :: SetUnlock is a fuuction that 
    /// helps to set player item bg scale as a child of scroll view and make it less than or bigger than its siblings
    /// </summary>
    public void SetUnlock()
    {
        PurchasePage.Instance.SetSelectedPlayer(this);
        PlayerPurchaseManager.SelectPlayer(this);
        DeselectAll();

        bg.sprite = selectedSprite;
        // The selected item's background is drawn larger, 2.1 against 1.75 for deselected items.
        bg.transform.localScale = new Vector3(2.1f, 2.1f, 1);
        backdrop.color = bgColor;

        SetCurrentItems();
    }

    /// <summary>
    /// Set current item id (if any of the 3 - hammer, ball , platform is selected)
    /// </summary>
    private void SetCurrentItems()
    {
        if (myType == PType.HAMMER)
        {
            // Saves this item's index as the current choice so CheckPlayers can restore it on the
            // next load.
            PlayerPrefs.SetInt(PlayerPurchaseManager.CURRENT_HAMMER, this.index);
        }
        else if (myType == PType.BALL)
        {
            PlayerPrefs.SetInt(PlayerPurchaseManager.CURRENT_BALL, this.index);
        }
        else if (myType == PType.PLATFORM)
        {
            PlayerPrefs.SetInt(PlayerPurchaseManager.CURRENT_PLATFORM, this.index);
        }
    }

    /// <summary>
    /// Gets the amount for perticular item which need to purchased this amount will display on bottom of specific items bg
    /// </summary>
    /// <returns>The amount for item.</returns>
    /// <param name="itemID">Item I.</param>
    public int GetAmountForItem(string itemID)
    {
        // Stays -1 unless the item is sold for a virtual item, so any balance covers an item with
        // no such price.
        int amount = -1;
        VirtualItem item = StoreInfo.GetItemByItemId(itemID);

        if (item is PurchasableVirtualItem)
        {
            PurchasableVirtualItem pvi = (PurchasableVirtualItem)item;
            PurchaseType pt = pvi.PurchaseType;
            if (pt is PurchaseWithVirtualItem)
            {
                PurchaseWithVirtualItem pwvi = (PurchaseWithVirtualItem)pt;
                amount = pwvi.Amount;
            }
        }
        return amount;
    }

    /// <summary>
    /// When player press the specific items on top of the purchasePage scorllview this function execute its responsible for purchase
    /// </summary>
    private void Buy()
    {
        // Items already owned are only selected and never charged again.
        if (IStore.IsPurchased(this.gameObject.name))
        {
            SetUnlock();
        }
        else if (IStore.GetBalance("vc") >= GetAmountForItem(this.gameObject.name))
        {
            IStore.Give(this.gameObject.name, 1);

            com.ralvetro.services.Analytics.AnalyticsService.ReportCharacterPurchase(this.gameObject.name);
            
            // TakeCurrency receives the same price that was checked against the balance above.
            PurchaseAnim.Instance.TakeCurrency(GetAmountForItem(this.gameObject.name));
            PlayerPurchaseManager.SelectPlayer(this);
            backdrop.color = bgColor;

            PurchasePage.SetPlayerStatus(this, true);

            SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);
            DeselectAll();

            bg.sprite = selectedSprite;
            bg.transform.localScale = new Vector3(2.1f, 2.1f, 1);

            SetCurrentItems();
            itemImage.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.congratulation)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.successfully_purchased)), Notification.TYPE.SUCCESS);
        }
        else if (onNotEnoughMoney != null)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);
            onNotEnoughMoney();
            if (adUnlock != null && AdService.IsVideoAvailable())
            {
                Vector3 v = adUnlock.transform.localPosition;
                if (!adUnlock.activeSelf)
                {
                    // The ad unlock button starts at the centre and slides out to its resting
                    // place only on first show, so a repeat press does not restart the slide.
                    adUnlock.transform.localPosition = Vector3.zero;
                    LeanTween.moveLocal(adUnlock, v, 0.2f);
                }
                adUnlock.SetActive(true);
            }
        }
    }
}
