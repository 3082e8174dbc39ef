/// <summary>
/// Holds the string IDs that the store code compares against: market product suffixes, the currency
/// ID and the item ID of each virtual good in IStoreCredits. Each value must match the item ID used
/// there exactly, because purchase handling compares IDs as plain strings.
/// </summary>
public class IStoreIDS
{
    /// <summary>
    /// Android and iOS share the same product string for each level unlock. These four are static
    /// fields rather than constants, so they can be reassigned at run time.
    /// </summary>
    public static string ANDROID_PRODUCT_LEVEL_2 = "unlock_level_2";
    public static string IOS_PRODUCT_LEVEL_2 = "unlock_level_2";
    public static string ANDROID_PRODUCT_LEVEL_3 = "unlock_level_3";
    public static string IOS_PRODUCT_LEVEL_3 = "unlock_level_3";
    /// <summary>
    /// Prefix for market product IDs. Appending REMOVE_AD gives "com.ralvetro.hammer.removead",
    /// which is why the suffixes start with a dot.
    /// </summary>
    public const string BUILD_ID = "com.ralvetro.hammer";
    public const string REMOVE_AD = ".removead";
    public const string BUY_1000_STAR = ".1000stars";
    public const string VIRTUAL_CURRENCY = "vc";
    public const string HAMMER_0 = "hammer0";
    public const string HAMMER_1 = "hammer1";
    public const string HAMMER_2 = "hammer2";
    public const string HAMMER_3 = "hammer3";
    public const string HAMMER_4 = "hammer4";
    public const string HAMMER_5 = "hammer5";
    public const string HAMMER_6 = "hammer6";
    public const string HAMMER_7 = "hammer7";
    public const string HAMMER_8 = "hammer8";
    public const string HAMMER_9 = "hammer9";
    public const string HAMMER_10 = "hammer10";
    public const string HAMMER_11 = "hammer11";
    public const string HAMMER_12 = "hammer12";
    public const string HAMMER_13 = "hammer13";
    public const string HAMMER_14 = "hammer14";
    public const string HAMMER_15 = "hammer15";
    public const string HAMMER_16 = "hammer16";
    public const string PLATFORM_0 = "platform0";
    public const string PLATFORM_1 = "platform1";
    public const string PLATFORM_2 = "platform2";
    public const string PLATFORM_3 = "platform3";
    public const string PLATFORM_4 = "platform4";
    public const string PLATFORM_5 = "platform5";
    public const string PLATFORM_6 = "platform6";
    public const string PLATFORM_7 = "platform7";
    public const string PLATFORM_8 = "platform8";
    public const string PLATFORM_9 = "platform9";
    public const string PLATFORM_10 = "platform10";
    public const string PLATFORM_11 = "platform11";
    public const string PLATFORM_12 = "platform12";
    public const string BALL_0 = "ball0";
    public const string BALL_1 = "ball1";
    public const string BALL_2 = "ball2";
    public const string BALL_3 = "ball3";
    public const string BALL_4 = "ball4";
    public const string BALL_5 = "ball5";
    public const string BALL_6 = "ball6";
    public const string BALL_7 = "ball7";
    public const string BALL_8 = "ball8";
    public const string BALL_9 = "ball9";
    public const string BALL_10 = "ball10";
    public const string BALL_11 = "ball11";
    public const string BALL_12 = "ball12";
    /// <summary>
    /// Capitalized, unlike the other IDs. Comparisons are case-sensitive, so these must stay
    /// "Octagon" and "Rectangle" to match IStoreCredits.
    /// </summary>
    public const string OCTAGON = "Octagon";
    public const string RECTANGLE = "Rectangle";
}
