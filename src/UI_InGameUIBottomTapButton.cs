using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tab button that swaps its back sprite and pressed state when selected.
/// </summary>
public class UI_InGameUIBottomTapButton : P_TapButton {
    //버튼을 가리는 백 이미지
    public Image backImage;
    public UI_InGameUISwapImageButtonPress[] pressDownObject;

    public Sprite activeSprite;
    public Sprite inactiveSprite;

    public override void SelectControl(bool tmpIsSelect){
        //바텀 버튼이 생성 된 경우 줌 액션을 못하도록 카메라에 알려줌
        M_EventManager.Instance.PostNotification(NorvelixLibrary.EnumList.EVENT_TYPE.SET_IS_POSSIBLE_CAMERA_ZOOM, this, false);

        if(tmpIsSelect){
            isSelect = true;
            backImage.sprite = activeSprite;

            //인터렉터블이 사용중인 버튼들은 PressControll해준다
            foreach (UI_InGameUISwapImageButtonPress obj in pressDownObject)
            {
                obj.PressControl(true);
            }
        } else {
            isSelect = false;
            backImage.sprite = inactiveSprite;
            
            //인터렉터블이 사용중인 버튼들은 PressControll해준다
            foreach (UI_InGameUISwapImageButtonPress obj in pressDownObject)
            {
                obj.PressControl(false);
            }
        }
    }

}
