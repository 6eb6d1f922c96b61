/*
 * Holds shared settings: the integer command ids and flag strings exchanged in JSON messages with
 * the native side, the ids posted to the switch server, and static switches that
 * AdsManagerInfo.RequestServer fills from its reply.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;


public class Const : MonoBehaviour
{
    //====================INTER_COMMAND_135=================================
    public const int NATIVE_CMD_INIT = 1;
    public const int NATIVE_CMD_INIT_AD = 2;// 广告初始化
    public const int NATIVE_CMD_HIDE_COVER = 3;// 隐藏封面
    public const int NATIVE_CMD_VIBRATE = 4;// 震动
    public const int NATIVE_CMD_SHOW_MORE = 5;// 游戏更多

    public const int CMD_SHOW_VIEDO = 6;// 显示激励视频
    public const int CMD_SHOW_INTERSTITIAL = 7;// 显示插页广告
    public const int CMD_CLOSE_VIEDO = 8;// 关闭激励视频
    public const int CMD_CLOSE_INTERSTITIAL = 9;// 关闭插页广告

    public const int CMD_SHOW_BANNER = 10;// 显示banner
    public const int CMD_HIDE_BANNER = 11;// 隐藏banner

    /// <summary>
    /// Key of the success field in close messages; FLAG_TRUE marks a completed ad.
    /// </summary>
    public const string FLAG = "flag";
    //成功
    public const string FLAG_TRUE = "1";
    //失败
    public const string FLAG_FALSE = "0";

    //--------------------交集-----------------------
    public const int GAME_ID = 1045;//标题id
    public const int PLAT_ID = 1117;  // 广告id
    public const int VERSION_CODE = 1100; //三级编号  
    public const string SERVER_URL = "https://game.example/s/SwitchingState.aspx";


    /// <summary>
    /// Static so every scene reads them; RequestServer writes adShow, permanent_banner, forceToExit
    /// and autoVedio.
    /// </summary>
    public static bool adShow = false;

    public static bool permanent_banner = false;// 常驻banner
    public static bool inference_status = false;// 插屏广告（不可用）
    public static bool little_native_ad = false;
    public static bool box_status = false;// 宝箱开关
    public static bool table_screen = false; // 插屏广告总开关
    public static int table_screen_rate = 50; // 插屏广告概率

    public static int interstitialRate = 0; //插入广告新出现的概率

    public static int notchHeight = 0;
    public static bool forceToExit = false; // 强制退出

    public static bool excludeForce = true; // 下架
    public static bool autoVedio = false; //自动刷新视频
}
