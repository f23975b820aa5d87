/*
 * Switches a set of UI objects between a locked and an unlocked look, depending on whether the
 * home tree level has reached riverUnlockLevel. Start applies the saved state once. After that,
 * only a LEVEL_UP event can unlock the panel, and nothing here locks it again.
 */
using UnityEngine;
using UnityEngine.UI;

using NorvelixLibrary.EnumList;

public class UI_UnlockRiverLevelPanel : MonoBehaviour
{
    public GameObject[] inactiveObject, activeObject;
    public Image[] images;
    public Text[] texts;

    private void InitEventListener()
    {
        M_EventManager.Instance.AddListener(EVENT_TYPE.LEVEL_UP, OnEvent);
    }

    public void OnEvent(EVENT_TYPE eventType,Component sender, object param = null)
    {
       if (eventType != EVENT_TYPE.LEVEL_UP) return;

        OnLevelUp();
    }
    void Start()
    {
        InitEventListener();
        ActiveControl(M_DataManager.Instance.dbUser.nowHomeTreeLevel >= VarList.riverUnlockLevel);
    }
    private void OnLevelUp()
    {
        // The test is equality rather than >=, so only the level-up that lands exactly on the
        // unlock level acts; higher levels were already unlocked by Start.
        if (M_DataManager.Instance.dbUser.nowHomeTreeLevel == VarList.riverUnlockLevel)
        {
            ActiveControl(true);
        }
    }
    /// <summary>
    /// True shows activeObject, hides inactiveObject and tints the images and texts white; false
    /// does the reverse with gray.
    /// </summary>
    public void ActiveControl(bool tmpIsActive)
    {
        if (tmpIsActive)
        {
            for (int i = 0; i < activeObject.Length; i++)
            {
                activeObject[i].SetActive(true);
            }


            for (int i = 0; i < inactiveObject.Length; i++)
            {
                inactiveObject[i].SetActive(false);
            }

            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = Color.white;
            }
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = Color.white;
            }         
        }
        else
        {
            for (int i = 0; i < activeObject.Length; i++)
            {
                activeObject[i].SetActive(false);
            }

            for (int i = 0; i < inactiveObject.Length; i++)
            {
                inactiveObject[i].SetActive(true);
            }

            // Locked items are fully transparent until the first quiz is completed. Progress 0
            // with the flag false gives alpha 0; progress 0 with the flag true gives visible gray.
            bool tmpSetAlphaZero = M_DataManager.Instance.dbUser.nowQuizProgress == 0 && !M_DataManager.Instance.dbUser.isNowQuizComplete;
           
            for (int i = 0; i < images.Length; i++)
            {
                if (tmpSetAlphaZero)
                {
                    images[i].color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0);
                }
                else
                {
                    images[i].color = Color.gray;
                }
            }
            for (int i = 0; i < texts.Length; i++)
            {
                if (tmpSetAlphaZero)
                {
                    texts[i].color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0);
                }
                else
                {
                    texts[i].color = Color.gray;
                }
            }

        }


    }

}
