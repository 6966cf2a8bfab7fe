/// <summary>
/// Holds default English UI messages as static fields whose names double as localization keys.
/// Callers pass () =&gt; Messages.x through Localize.GetMemberName to get the key "x" and look it
/// up in the loaded language table. Renaming a field therefore changes its key, which the language
/// files must match. Localize.SaveDefaultLanguage writes each field name and value as a name,value
/// line, the same format ChangeLanguage reads back.
/// </summary>
public class Messages {

    public static string ok = "OK";

    public static string oops = "OOPS!";

    public static string quit_game = "QUIT THE GAME?";

    public static string paused = "PAUSED";

    public static string resume_game = "RESUME GAME?";

    public static string shared_title = "#Tabletopper";

    public static string congratulation = "CONGRATULATION!";

    public static string removed_all_ad = "Removed all ADS!!";

    public static string restored_all_items = "Restored all items!";

    public static string download_this_amazing_game = "#Tabletopper is so much FUN!!!Download this amazing game! https://goo.gl/BnzqOo";

    public static string needs_read_write = "Tabbletopper needs read and write permission to include screenshot in your share message.";

    public static string access_permission = "Access Permission";

    public static string there_was_a_problem_connection_to_the_network = "There was a problem connecting to the network! Try again.";

    public static string rate = "RATE";

    public static string exit = "EXIT";

    public static string more = "more";

    public static string resume = "RESUME";

    public static string if_you_like_this_game = "If you like the game, would you please leave a review?";

    public static string yes = "YES";
    public static string no="NO";

    public static string later = "LATER";

    public static string accept = "ACCEPT";

    public static string share_anyway = "SHARE ANYWAY";
    
    public static string there_was_a_problem_during_purchase = "There was a problem during purchase! Please try again.";

    public static string there_was_a_problem_during_restore_purchase = "There was a problem during restore purchase! Please try again.";
}
