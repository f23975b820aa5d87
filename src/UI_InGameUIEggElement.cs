using NorvelixLibrary;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hatch panel for one nest, showing remaining time, the shrinking gauge and the boost costs.
/// </summary>
public class UI_InGameUIEggElement : MonoBehaviour {
    //광고 클릭시 감소되는 초, 잼 클릭시 감소되는 초
    public Text eggAdsReduceSec, eggGemReduceSec, eggGemRequireCount;

    //텍스트
    public Text eggElementTimeText, eggElementNameText;

    //이미지
    public Image eggElementNestImage, eggElementEggImage;
    public Image eggElementGaugeFront;

    //부화 체크
    public float eggElementGaugeFrontFirstWidth;

    public GameObject eggElementHatchButton, eggElementAdsButton, eggElementGemButton;

    private O_Nest nowNest;

    private void Awake () {
        // Full gauge width read once, used as the length at 100% remaining time.
        eggElementGaugeFrontFirstWidth = eggElementGaugeFront.rectTransform.rect.width;
    }

    public void Init (O_Nest param) {
        // Stops any timer started for a previously shown nest.
        base.StopAllCoroutines();

        //알 (둥지) 이름 바뀜 (예 -> 강아지 둥지)
        eggElementNameText.text = LocalizationManager.instance.GetLocalizedValue("부화이름" + param.activeEggIndex) + LocalizationManager.instance.GetLocalizedValue("둥지");

        //알 이미지 바꿈
        eggElementEggImage.sprite = UI_InGameUIManager.EggSprite[param.activeEggIndex];

        //해당 둥지를 지속적으로 참조함
        nowNest = param;

        //버튼 텍스트적 요소 조절
        eggAdsReduceSec.text = "-" + VarList.eggAdsReduceSec + LocalizationManager.instance.GetLocalizedValue("초");
        eggGemReduceSec.text = "-" + VarList.eggGemReduceSec + LocalizationManager.instance.GetLocalizedValue("초");
        eggGemRequireCount.text = VarList.eggGemRequireCount.ToString();
    }

    //채워지는 바의 구현. 시간이 정확하지 않아도 되기에 그냥 while 문으로 구현함
    public void StartTimerCor () {
        HatchButtonActiveControl();
    }

    private void OnDisable () {
        base.StopAllCoroutines();
    }

    //시간을 체크 및 계산함
    public IEnumerator HatchTimeShow () {
        // Inverse of the total hatch time, so the gauge ratio is remaining × tmpTime; 30 s left of
        // 120 s gives a quarter width.
        float tmpTime = 1f /  M_DataManager.Instance.mixRecipeInfo[nowNest.activeEggIndex].hatchSpendSeconds;
        while (true)
        {
            //현재시간을 부화시간에서 빼서 나온 시간차를 얻음
            System.TimeSpan tmpRemainTime = nowNest.hatchEggTime - UnbiasedTime.Instance.Now();
            //부화 시간이 지나지 않았을 경우
            if(tmpRemainTime.TotalSeconds > 0)
            {
                eggElementGaugeFront.rectTransform.sizeDelta = new Vector2(eggElementGaugeFrontFirstWidth * ((float)tmpRemainTime.TotalSeconds * tmpTime), eggElementGaugeFront.rectTransform.rect.height);
                eggElementTimeText.text = Mathf.Ceil((float)tmpRemainTime.TotalSeconds) + " " + LocalizationManager.instance.GetLocalizedValue("초");
            }
            //부화 시간이 지난 경우
            else {
                eggElementTimeText.text = "0 " + LocalizationManager.instance.GetLocalizedValue("초"); ;
                HatchButtonActiveControl();
                yield break;
            }
            //최적화를 위해 매 프레임 마다 실행시켜줄 필요는 없으니 delay감을 둠
            yield return new WaitForSeconds(1f);
        }
    }

    public void HatchButtonActiveControl () {
        if((nowNest.hatchEggTime - UnbiasedTime.Instance.Now()).TotalSeconds > 0){
            // Starts a new timer on every call; running timers are stopped only by Init or
            // OnDisable.
            base.StartCoroutine(HatchTimeShow());

            eggElementHatchButton.SetActive(true);
            eggElementHatchButton.GetComponent<Button>().interactable = false;
        } else {
            eggElementTimeText.text = LocalizationManager.instance.GetLocalizedValue("업적완료");
            eggElementGaugeFront.rectTransform.sizeDelta = new Vector2(0, eggElementGaugeFront.rectTransform.rect.height);

            eggElementHatchButton.SetActive(true);
            eggElementHatchButton.GetComponent<Button>().interactable = true;
        }
    }

    public void ClickHatch () {
        //해당 정보에 맞는 알 생성
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this, new CreateLive(LiveType.SPECIAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.SPECIAL].Count, nowNest.activeEggIndex, nowNest.trans.position, true, false));
        //둥지에 해당하는 데이터는 삭제하고 교배 완료 버튼을 끈다.
        nowNest.FinishHatch();
    }
}
