/*
 * Declares the whole in-game store catalogue for Soomla: one virtual currency with item ID "vc",
 * one real-money pack that credits it, a real-money no-ads unlock, and many lifetime goods priced
 * in "vc". The static fields build every item once, when the class is first touched. The Get
 * methods hand those same objects to the store when SoomlaStore.Initialize is given an instance of
 * this class. Item IDs here must agree with the constants in IStoreIDS, because the purchase
 * handlers compare incoming item IDs against those constants rather than against these fields.
 */
using Soomla.Store;

/// <summary>
/// Soomla reads the catalogue only through the five Get methods below, so a field declared here but
/// not returned by one of them is not registered with the store.
/// </summary>
public class IStoreCredits : IStoreAssets
{
    /// <summary>
    /// The item ID "vc" is the key that every price and pack in this class refers to by literal
    /// string. Changing it means changing each PurchaseWithVirtualItem, the pack's currency ID and
    /// IStoreIDS.VIRTUAL_CURRENCY as well.
    /// </summary>
    public static VirtualCurrency VIRTUAL_CURRENCY = new VirtualCurrency(
           "Crrency",                                  
           "",                                          
           "vc"                                        
        );
    /// <summary>
    /// A real-money purchase that credits 1000 units of "vc". The market product ID is BUILD_ID
    /// plus the item ID, so it comes out as "com.ralvetro.hammer.1000stars" and must exist under
    /// that exact ID in the platform store.
    /// </summary>
    public static VirtualCurrencyPack BUY_STAR = new VirtualCurrencyPack(
            "1000 Rubies",                                   // Name
            "Get 1000 Rubies",                               // Description
            ".1000stars",                                    // Item ID
            1000,                                            // Number of currencies in the pack
            "vc",                                            // ID of the currency associated with this pack
            new PurchaseWithMarket(IStoreIDS.BUILD_ID + ".1000stars", 0.99)
        );
    /// <summary>
    /// Paid with real money, not with "vc". Its item ID ".removead" equals IStoreIDS.REMOVE_AD,
    /// which the purchase handler checks to turn ads off. Concatenating BUILD_ID gives the market
    /// product ID "com.ralvetro.hammer.removead". As a lifetime good it stays owned once bought.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
            "No Ads",                                           
            "No More Ads!",                                                        
            ".removead",                                         
            new PurchaseWithMarket(IStoreIDS.BUILD_ID + ".removead", 0.99)  
        );
    /// <summary>
    /// Hammers H_0 to H_16 all share the display name "Hammer" and differ only by item ID,
    /// "hammer0" to "hammer16", so code that must tell them apart has to use the ID. Each costs 50
    /// "vc" and, as a lifetime good, needs only one purchase. With the 1000 units from the pack, a
    /// player can buy 20 of them.
    /// </summary>
    public static VirtualGood H_0 = new LifetimeVG(
            "Hammer",
            "",
            "hammer0",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_1 = new LifetimeVG(
            "Hammer",
            "",
            "hammer1",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_2 = new LifetimeVG(
            "Hammer",
            "",
            "hammer2",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_3 = new LifetimeVG(
            "Hammer",
            "",
            "hammer3",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_4 = new LifetimeVG(
            "Hammer",
            "",
            "hammer4",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_5 = new LifetimeVG(
            "Hammer",
            "",
            "hammer5",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_6 = new LifetimeVG(
            "Hammer",
            "",
            "hammer6",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_7 = new LifetimeVG(
            "Hammer",
            "",
            "hammer7",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_8 = new LifetimeVG(
            "Hammer",
            "",
            "hammer8",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_9 = new LifetimeVG(
            "Hammer",
            "",
            "hammer9",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_10 = new LifetimeVG(
            "Hammer",
            "",
            "hammer10",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_11 = new LifetimeVG(
            "Hammer",
            "",
            "hammer11",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_12 = new LifetimeVG(
            "Hammer",
            "",
            "hammer12",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_13 = new LifetimeVG(
            "Hammer",
            "",
            "hammer13",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_14 = new LifetimeVG(
            "Hammer",
            "",
            "hammer14",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood H_15 = new LifetimeVG(
            "Hammer",
            "",
            "hammer15",
            new PurchaseWithVirtualItem("vc", 50)
        );
    /// <summary>
    /// Last hammer; its ID "hammer16" matches IStoreIDS.HAMMER_16. Adding a hammer means a new
    /// field here, a new constant there and a new entry in GetGoods.
    /// </summary>
    public static VirtualGood H_16 = new LifetimeVG(
            "Hammer",
            "",
            "hammer16",
            new PurchaseWithVirtualItem("vc", 50)
        );



    /// <summary>
    /// Platforms P_0 to P_12 follow the hammer pattern: they share the name "Platform", use item
    /// IDs "platform0" to "platform12" and cost 50 "vc" each.
    /// </summary>
    public static VirtualGood P_0 = new LifetimeVG(
           "Platform",
           "",
           "platform0",
           new PurchaseWithVirtualItem("vc", 50)
       );
    public static VirtualGood P_1 = new LifetimeVG(
            "Platform",
            "",
            "platform1",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_2 = new LifetimeVG(
            "Platform",
            "",
            "platform2",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_3 = new LifetimeVG(
            "Platform",
            "",
            "platform3",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_4 = new LifetimeVG(
            "Platform",
            "",
            "platform4",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_5 = new LifetimeVG(
            "Platform",
            "",
            "platform5",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_6 = new LifetimeVG(
            "Platform",
            "",
            "platform6",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_7 = new LifetimeVG(
            "Platform",
            "",
            "platform7",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_8 = new LifetimeVG(
            "Platform",
            "",
            "platform8",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_9 = new LifetimeVG(
            "Platform",
            "",
            "platform9",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_10 = new LifetimeVG(
            "Platform",
            "",
            "platform10",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_11 = new LifetimeVG(
            "Platform",
            "",
            "platform11",
            new PurchaseWithVirtualItem("vc", 50)
        );
    public static VirtualGood P_12 = new LifetimeVG(
            "Platform",
            "",
            "platform12",
            new PurchaseWithVirtualItem("vc", 50)
        );

    /// <summary>
    /// Balls B_0 to B_12 cost 25 "vc", half the price of a hammer or platform, so one 1000-unit
    /// pack covers 40 of them. Their IDs match IStoreIDS.BALL_0 to BALL_12.
    /// </summary>
    public static VirtualGood B_0 = new LifetimeVG(
            "Ball",
            "",
            "ball0",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_1 = new LifetimeVG(
            "Ball",
            "",
            "ball1",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_2 = new LifetimeVG(
            "Ball",
            "",
            "ball2",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_3 = new LifetimeVG(
            "Ball",
            "",
            "ball3",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_4 = new LifetimeVG(
            "Ball",
            "",
            "ball4",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_5 = new LifetimeVG(
            "Ball",
            "",
            "ball5",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_6 = new LifetimeVG(
            "Ball",
            "",
            "ball6",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_7 = new LifetimeVG(
            "Ball",
            "",
            "ball7",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_8 = new LifetimeVG(
            "Ball",
            "",
            "ball8",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_9 = new LifetimeVG(
            "Ball",
            "",
            "ball9",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_10 = new LifetimeVG(
            "Ball",
            "",
            "ball10",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_11 = new LifetimeVG(
            "Ball",
            "",
            "ball11",
            new PurchaseWithVirtualItem("vc", 25)
        );
    public static VirtualGood B_12 = new LifetimeVG(
            "Ball",
            "",
            "ball12",
            new PurchaseWithVirtualItem("vc", 25)
        );
    /// <summary>
    /// Level unlocks cost 250 "vc" each, so one 1000-unit pack pays for four. Their item IDs,
    /// "Octagon" and "Rectangle", start with capitals and must match IStoreIDS.OCTAGON and
    /// RECTANGLE exactly, including case.
    /// </summary>
    public static VirtualGood OCTAGON = new LifetimeVG(
            "Level 2",
            "Play this level now!",
            "Octagon",
            new PurchaseWithVirtualItem("vc", 250)
        );
    public static VirtualGood RECTANGLE = new LifetimeVG(
            "Level 3",
            "Play this level now!",
            "Rectangle",
            new PurchaseWithVirtualItem("vc", 250)
        );
    public int GetVersion()
    {
        // Soomla keeps item metadata between launches and uses this number to tell whether the
        // catalogue has changed. Raise it whenever items, prices or IDs here are edited.
        return 12; 
    }
    public VirtualCurrency[] GetCurrencies()
    {
        // Only one currency exists, and every PurchaseWithVirtualItem above names it through "vc".
        return new VirtualCurrency[] {
            VIRTUAL_CURRENCY
        };
    }

    public VirtualGood[] GetGoods()
    {
        // Returns 31 goods: the no-ads unlock, 17 hammers and 13 platforms. The array is new on
        // each call, but its entries are the same static instances every time.
        return new VirtualGood[] {
            NO_ADS_LTVG,
            H_0,
            H_1,
            H_2,
            H_3,
            H_4,
            H_5,
            H_6,
            H_7,
            H_8,
            H_9,
            H_10,
            H_11,
            H_12,
            H_13,
            H_14,
            H_15,
            H_16,
            P_0,
            P_1,
            P_2,
            P_3,
            P_4,
            P_5,
            P_6,
            P_7,
            P_8,
            P_9,
            P_10,
            P_11,
            P_12
        };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        // The only source of currency bought with real money. Its currency ID "vc" must match
        // VIRTUAL_CURRENCY's item ID for the 1000 units to be credited to it.
        return new VirtualCurrencyPack[] {
            BUY_STAR
        };
    }

    public VirtualCategory[] GetCategories()
    {
        // No categories are defined, so this returns an empty array, not null.
        return new VirtualCategory[] {
        };
    }
}
