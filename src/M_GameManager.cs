using UnityEngine;
using NorvelixLibrary.EnumList;

/// <summary>
/// Keeps the quit time for the offline rewards and tells the game when it comes back from the
/// background.
/// </summary>
public class M_GameManager : MonoBehaviour
{
    private static M_GameManager instance = null;

    public static M_GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    public bool isNowCaptureMode;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            M_DataManager.Instance.OnUpdateLastQuitTime();
        }
        else
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.RETURN_FROM_PAUSE, this);
        }
    }

    void OnApplicationQuit()
    {
        M_DataManager.Instance.OnUpdateLastQuitTime();
    }
}
