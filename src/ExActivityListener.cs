/*
 * Implements the named Java interface so native code can call sendToUnity, which forwards each
 * JSON message to AdsManagerInfo.Instance.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExActivityListener : AndroidJavaProxy
{
    public ExActivityListener() : base("com.quaterel.taxi.ExActivityListener")
    {
    }


    // java层回调过来的函数
    public void sendToUnity(string ss)
    {
        Debug.Log("==============" + ss);
        AdsManagerInfo.Instance.ReceiveJavaMessage(ss);
    }

}
