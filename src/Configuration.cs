/*
 * Holds game-wide constants: share texts, app and bundle identifiers, the remove-ads product ID,
 * leaderboard IDs and an ad version. It also exposes a lazily created singleton instance that
 * carries no state.
 */
using UnityEngine;

public class Configuration {

    public const string SHARE_DESCRIPTION_CN = "起球儿 - 超级好玩的益智解谜类物理游戏！";
    public const string SHARE_DESCRIPTION_EN = "Ball Into - The super fun casual puzzle physics game!";

    public const string APP_NAME = "ballinto";
    /// <summary>
    /// Both IAP lists are empty arrays, so code that iterates them finds no products.
    /// </summary>
    public static readonly string[] IAP_ITEM_CONSUMABLE = new string[]{
    };

    public static readonly string[] IAP_ITEM_NONCONSUMABLE = new string[]{
    };

    public static readonly string[] LEADERBOARD_ID = new string[]{
          // The is the default Leaderboard Unique ID:
          "YOUR_LEADERBOARD_ID",
    };

    public const string CHANNEL="googleplay";
    public const int AD_VERSION= 1;
    public const string BUNDLE_ID = "com.zenbetix.ballinto";
    public const string APP_ID = "";
    public const string IAP_REMOVE_ADS = "com.zenbetix.ballinto.removead";

    private static Configuration _instance;
    private Configuration(){
    }

    public void PlayButtonClicked()
    {
    }

    /// <summary>
    /// Creates the object on first access and returns that same object afterwards; the private
    /// constructor prevents other instances.
    /// </summary>
    public static Configuration instance {
        get{
            if (_instance == null)
            {
                _instance = new Configuration();
            }
            return _instance;
        }
    }

}
