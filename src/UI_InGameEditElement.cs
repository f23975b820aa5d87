/*
 * A single thumbnail button in the edit panel for one placeable object. It shows owned minus
 * placed as the number still available, dims and disables itself at zero, and on click places a
 * copy at the center of the camera view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using NorvelixLibrary.EnumList;

public class UI_InGameEditElement : MonoBehaviour
{
    public GameObject newObject;                            // 새로 해금된 표시
    public Image editElementImage;                          // 이미지
    public Text editElementCountText;                       // 설치가능갯수(0이면선택못하게)
    public Button editButton;                               // 선택버튼(설치가능갯수0이면작동안함, 설치가능갯수0이아니면꺼내지게)

    private M_DataManager dataManager;
    /// <summary>
    /// Stays -1 until Init, which lets OnEnable skip the new-marker lookup before an object is
    /// assigned.
    /// </summary>
    private int objectIndex = -1;

    private void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    private void OnEnable()
    {
        if (objectIndex != -1)
        {
            // Both branches show or hide the new marker from the saved flag for this object.
            if (dataManager.dbUser.isShouldShowNewObject[objectIndex])
            {
                newObject.SetActive(dataManager.dbUser.isShouldShowNewObject[objectIndex]);
            }
            else
            {
                newObject.SetActive(dataManager.dbUser.isShouldShowNewObject[objectIndex]);
            }
        }
    }

    /* 편집관련 */
    public void Init(Sprite tmpImage, int tmpObjectIndex)
    {
        // Scales the longer side of the sprite to editThumbnailSize and keeps its aspect ratio. A
        // 200×100 sprite with size 100 becomes 100×50.
        if (tmpImage.textureRect.height > tmpImage.textureRect.width)
        {
            editElementImage.rectTransform.sizeDelta = new Vector2((VarList.editThumbnailSize * tmpImage.textureRect.width) / tmpImage.textureRect.height, VarList.editThumbnailSize);
        }
        else
        {
            editElementImage.rectTransform.sizeDelta = new Vector2(VarList.editThumbnailSize, (VarList.editThumbnailSize * tmpImage.textureRect.height) / tmpImage.textureRect.width);
        }
        objectIndex = tmpObjectIndex;
        editElementImage.sprite = tmpImage;
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        // Both counts are read from saved data by object index, so Init must have set objectIndex
        // before this runs.
        int nowActive = dataManager.dbUser.nowActiveObjectCount[objectIndex];
        int nowMax = dataManager.dbUser.nowObjectCount[objectIndex];

        int diff = nowMax - nowActive;
        editElementCountText.text = (nowMax - nowActive).ToString();
        if (diff.Equals(0))
        {
            editButton.interactable = false;
            // A zero-duration DOTween fade sets the alpha immediately, half-transparent here to
            // mark the button as unavailable.
            editElementImage.DOFade(0.5f, 0f);
        }
        else
        {
            editButton.interactable = true;
            editElementImage.DOFade(1f, 0f);
        }
    }

    public void ClickActive()
    {
        // Clears the new marker both on screen and in the saved flag for this object's type.
        newObject.SetActive(false);
        
        dataManager.OnUpdateIsShouldShowNewObjectType(dataManager.objectInfo[objectIndex].objectType, false);
        M_SoundManager.Instance.objectSet.Play();

        /* 오브젝트 버튼 꺼줌 */
        M_EventManager.Instance.PostNotification(EVENT_TYPE.REMOVE_OBJECT_BUTTON_INACTIVE, this, null);
        // Must run before the event below, which reads the last index of nowActiveObject after
        // this update.
        dataManager.OnUpdateNowActiveObject(objectIndex, Vector3.zero);   // 데이터매니저 지금 액티브된 오브젝트 애들
        Vector3 middleScreen = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
        // The viewport-to-world point keeps the camera's z, so z is reset to zero to place the
        // object on the board plane.
        middleScreen = new Vector3(middleScreen.x, middleScreen.y, 0);

        /* 메인 카메라 로케이션에 설치 */
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_OBJECT, this, new CreateObject(dataManager.dbUser.nowActiveObject.Count - 1, objectIndex, middleScreen, 0, false));
        UpdateInfo();
    }
}
