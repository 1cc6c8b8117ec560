/*
 * Keeps one scene-wide instance of this component. It passes an artist search and a stop request
 * on to NativeMusicBridge and writes incoming result strings to the Unity log, each under its own
 * event tag.
 */
using UnityEngine;

public class AppleMusicController : MonoBehaviour
{
    public static AppleMusicController Instance;

    private void Awake()
    {
        // The first instance to wake claims the static slot, and any later copy destroys its whole
        // GameObject, so Instance keeps pointing at the first one.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SendBridgeMessage(string artist)
    {
        NativeMusicBridge.SearchAppleMusic(artist);
    }

    public void CloseBridge()
    {
        NativeMusicBridge.StopMusic();
    }

    /// <summary>
    /// Each LogTagged method only prefixes its string with a fixed label and logs it; none of them
    /// keeps state.
    /// </summary>
    public void LogTagged1(string result)
    {
        Debug.Log("onQueryAppleMusic " + result);
    }

    public void LogTagged2(string result)
    {
        Debug.Log("onActionAppleMusic " + result);
    }

    public void LogTagged3(string result)
    {
        Debug.Log("onPlayerStateChange " + result);
    }

    public void LogTagged4(string result)
    {
        Debug.Log("onPlayErrorReceived " + result);
    }

    public void LogTagged5(string result)
    {
        Debug.Log("onHandleReady " + result);
    }


    public void LogTagged6(string result)
    {
        Debug.Log("onHandleLoad " + result);
    }


    public void LogTagged7(string result)
    {
        Debug.Log("onHandlePlay " + result);
    }


    public void LogTagged8(string result)
    {
        Debug.Log("onHandlePause " + result);
    }


    public void LogTagged9(string result)
    {
        Debug.Log("onHandleError " + result);
    }

}
