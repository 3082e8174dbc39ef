/// <summary>
/// The game's texts in English, one field per key; Localize finds a field by its name.
/// just_managed_a_score must hold "100", which Permission replaces with the best score.
/// </summary>
public static class Messages
{
    /// <summary>
    /// Each text must stay a public static field, because Localize.GetTextValue finds it with
    /// Type.GetField under the name GetMemberName takes from the lambda. A property would not be
    /// found, so GetField gives null and reading its value throws.
    /// </summary>
    public static string accept = "Accept";
    public static string access_permission = "Access permission";
    public static string congratulation = "Congratulations!";
    public static string download_this_amazing_game = "Download this amazing game and smash some pins with me!";
    public static string enjoying_the_game = "Enjoying the game? Please take a moment to rate it.";
    public static string exit = "Exit";
    public static string game_modes = "GAME MODES";
    public static string just_managed_a_score = "I just managed a score of 100! Can you beat it?";
    public static string later = "Later";
    public static string needs_read_write = "The game needs to save your score picture before it can share it.";
    public static string no = "No";
    public static string ok = "OK";
    public static string oops = "Oops!";
    public static string paused = "Paused";
    /// <summary>
    /// QuestService opens the QUEST_COMPLETE popup with this title and an empty message each time a
    /// quest count reaches its target.
    /// </summary>
    public static string quest_complete = "Quest complete!";
    public static string quit_game = "Do you want to quit the game?";
    public static string rate = "Rate us";
    public static string removed_all_ad = "All ads have been removed.";
    public static string restored_all_items = "All your purchases have been restored.";
    public static string resume = "Resume";
    public static string resume_game = "Tap resume to carry on playing.";
    /// <summary>
    /// The 25 here is only words. AdScheme.ShowFullScreenAdIfAppropriate checks for a "vc" balance
    /// of 25 on its own, so a change to the price must be made in both places.
    /// </summary>
    public static string revive_with_stars = "Spend 25 stars to carry on from where you left off?";
    public static string revive_with_video = "Watch a video to carry on from where you left off?";
    /// <summary>
    /// This is the title of both revival popups AdScheme opens on every third game over, shown
    /// above revive_with_stars or revive_with_video.
    /// </summary>
    public static string second_chance = "Second chance!";
    public static string share_anyway = "Share anyway";
    public static string shared_title = "Check out this game!";
    public static string successfully_purchased = "Your item was purchased successfully.";
    public static string there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network.";
    public static string there_was_a_problem_during_purchase = "There was a problem during the purchase.";
    public static string there_was_a_problem_during_restore_purchase = "There was a problem restoring your purchases.";
    public static string yes = "Yes";
}
