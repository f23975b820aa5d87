using UnityEngine;

/// <summary>
/// The game's sounds. MuteControl mutes the music or every effect; the saved choice is applied at
/// start.
/// </summary>
public class M_SoundManager : MonoBehaviour
{
    private static M_SoundManager instance = null;

    public static M_SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    public AudioSource bgm;
    public AudioSource click, water, objectSet, error, gain;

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

    // Runs after M_DataManager's Start has loaded the player.
    void Start()
    {
        MuteControl(true, M_DataManager.Instance.dbUser.isBGMMute);
        MuteControl(false, M_DataManager.Instance.dbUser.isSFXMute);
    }

    public void MuteControl(bool isBgm, bool isMute)
    {
        if (isBgm)
        {
            bgm.mute = isMute;
        }
        else
        {
            click.mute = isMute;
            water.mute = isMute;
            objectSet.mute = isMute;
            error.mute = isMute;
            gain.mute = isMute;
        }
    }
}
