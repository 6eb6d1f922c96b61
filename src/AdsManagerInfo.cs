/*
 * Bridges the game to a native Android ad layer and a remote switch server. Start posts the game,
 * platform and version ids, and RequestServer parses the reply into static Const flags. It then
 * calls checkInit, which sends the ad-init command once. Commands go out as flat JSON dictionaries
 * to the current Activity. Native replies come back through ExActivityListener into
 * ReceiveJavaMessage, where a successful close runs the one pending callback stored by the last
 * show call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using LitJson;

using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class AdsManagerInfo : MonoBehaviour
{

    private static AdsManagerInfo managerInfo;

    /// <summary>
    /// Set only in Awake when isAds is true; while jo is null, sendToNative just logs and returns.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    private string command;

    private string receiveInfo;
    private bool isAds = false;
    private bool hasInit = false;

    public static AdsManagerInfo Instance
    {
        get; set;
    }

    void Awake()
    {
        // Survives scene loads, so ExActivityListener can still reach this object through
        // Instance.
        DontDestroyOnLoad(this);
        Instance = this;

        if (isAds)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); // 获取unity的java类
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); // 获取当前Activity对象
            jo.Call("setListener", new ExActivityListener());
        }
    }

    public IEnumerator RequestServer()
    {
        //Send the request then wait here until it returns
        WWWForm form = new WWWForm();
        form.AddField("gameid", Const.GAME_ID);
        form.AddField("platid", Const.PLAT_ID);
        form.AddField("versionnumber", Const.VERSION_CODE);

        WWW www = new WWW(Const.SERVER_URL, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string res = www.text;
            Debug.Log("===================" + res); // print取得的值

            // The body is a JSON string literal whose content is JSON. Json.NET unwraps the
            // quotes, then LitJson parses the inner text, so "{\"status\":\"1\"}" becomes
            // {"status":"1"}.
            JsonData jsonData = JsonMapper.ToObject(JsonConvert.DeserializeObject<string>(res));
            // status must be a string. Only the value 1 turns on adShow and the reading of the
            // switches; otherwise every flag keeps its previous value.
            if (jsonData.ContainsKey("status") && Convert.ToInt32((string)jsonData["status"]) == 1)
            {
                Const.adShow = true;
                if (jsonData.ContainsKey("data"))
                {
                    JsonData switches = JsonMapper.ToObject(jsonData["data"].ToJson());

                    if (switches.ContainsKey("1002"))
                    {
                        // A missing switch leaves its flag unchanged; a present one sets the flag
                        // true for status 1 and false for anything else.
                        Const.permanent_banner = Convert.ToInt32((string)switches["1002"]["status"]) == 1;
                    }

                    if (switches.ContainsKey("1011"))
                    {
                        if (Convert.ToInt32((string)switches["1011"]["status"]) == 1)
                        {
                            Const.forceToExit = true;
                        }
                        else
                        {
                            Const.forceToExit = false;
                        }

                    }

                    if (switches.ContainsKey("1014"))
                    {
                        if (Convert.ToInt32((string)switches["1014"]["status"]) == 1)
                        {
                            Const.autoVedio = true;
                        }
                        else
                        {
                            Const.autoVedio = false;
                        }

                    }

                }
            }
        }
        else
        {
            Debug.Log(www.error);
        }

        // Runs after success and error alike, so native init goes out even without a reply, with
        // forceToExit as it was last set.
        checkInit();
    }

    void checkInit()
    {
        Debug.Log("==================================checkInit " + hasInit);
        // hasInit limits the init command to one per instance, even if RequestServer runs again.
        if (!hasInit)
        {
            hasInit = true;

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("cmd", Const.NATIVE_CMD_INIT_AD.ToString());
            // forceToExit must be parsed before this point; it is sent as "1" or "0".
            dic.Add("exit", Const.forceToExit ? "1" : "0");
            sendToNative(dic);
        }
    }

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
        LangMgr.Instance().init();
        StartCoroutine(RequestServer());

    }
    // Update is called once per frame
    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void PlayAdsVideo(Action onSuccessful)
    {
        if (isAds)
        {
            // Assigning the event inside the class replaces any earlier pending callback, so only
            // the latest request can pay out.
            onRewardedSuccessful = onSuccessful;

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("cmd", Const.CMD_SHOW_VIEDO.ToString());
            sendToNative(dic);
        }
    }

    public void AddInsertScreenAds(Action onSuccessful)
    {
        if (isAds)
        {
            onRewardedSuccessful = onSuccessful;

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("cmd", Const.CMD_SHOW_INTERSTITIAL.ToString());
            sendToNative(dic);
        }
    }

    public void ShowBanner(Action onSuccessful)
    {
        // Sent regardless of isAds; the stored callback is run only by a close-video or
        // close-interstitial message.
        onRewardedSuccessful = onSuccessful;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cmd", Const.CMD_SHOW_BANNER.ToString());
        sendToNative(dic);
    }

    public void HideBanner(Action onSuccessful)
    {
        onRewardedSuccessful = onSuccessful;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cmd", Const.CMD_HIDE_BANNER.ToString());
        sendToNative(dic);
    }

    
    void sendToNative(Dictionary<string, string> dic)
    {
        // Gives a flat object such as {"cmd":"6"} for a rewarded video, and it is logged even when
        // no Activity is attached.
        string jsonStr = JsonConvert.SerializeObject(dic);
        Debug.Log("==================================sendToNative " + jsonStr);
        if (jo == null)
        {
            return;
        }
        jo.Call("receiveUnityMessage", jsonStr);
    }

    void ReceiveVideoReward()
    {
        if (onRewardedSuccessful != null)
        {
            onRewardedSuccessful();
        }

        // Clearing after the call means a repeated close message finds nothing to run.
        onRewardedSuccessful = null;
    }

    private event Action onRewardedSuccessful;

    //java调用
    public void ReceiveJavaMessage(String mes)
    {
        // A null result, such as from the text null, is logged and dropped.
        Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(mes);

        if (dic == null)
        {
            Debug.Log("======================ReceiveJavaMessage erro " + mes);
            return;
        }

        String resId;
        if (dic.TryGetValue("cmd", out resId))
        {
            // int.Parse throws on a non-numeric cmd, so the Clear below is skipped.
            int cmdResId = int.Parse(resId);
            switch (cmdResId)
            {
                case Const.NATIVE_CMD_INIT:
                    break;
                case Const.CMD_CLOSE_VIEDO:
                    {
                        dic.TryGetValue(Const.FLAG, out string flag);
                        // Only "1" pays out; a missing flag leaves flag null and the callback
                        // still pending.
                        if (flag == Const.FLAG_TRUE)
                        {
                            ReceiveVideoReward();
                        }
                    }
                    break;
                case Const.CMD_CLOSE_INTERSTITIAL:
                    {
                        dic.TryGetValue(Const.FLAG, out string flag);
                        if (flag == Const.FLAG_TRUE)
                        {
                            ReceiveVideoReward();
                        }
                    }
                    break;
            }
        }
        dic.Clear();
    }
}
