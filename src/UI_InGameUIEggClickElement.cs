/*
 * Fills an egg's info panel with its localized name and, for each ingredient slot, the recipe's
 * creature thumbnail and an owned-over-required count, tinted by whether enough are owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameUIEggClickElement : MonoBehaviour {
    public Text nestElementNameText;
    public Image[] nestElementPartsImage;
    public Text[] nestElementCountText;

    private O_Egg nowEgg;

    private Color nestElementPartsBackImageFirstColor;

    public void UpdateNestName () {
        nestElementNameText.text = LocalizationManager.instance.GetLocalizedValue("부화이름" + nowEgg.liveIndex) + " " + LocalizationManager.instance.GetLocalizedValue("알");
    }    

    public void Init (O_Egg param) {
        nowEgg = param;
        //알과 둥지의 부화 이름을 바꿔준다
        UpdateNestName();

        J_MixRecipe tmpRecipe = M_DataManager.Instance.mixRecipeInfo[param.liveIndex];

        // The loop runs over the image slots, so the recipe arrays and the count texts need at
        // least that many entries.
        for(int i = 0; i < nestElementPartsImage.Length; ++i){
            int tmpLiveIndex = tmpRecipe.resourceLiveIndex[i];
            LiveType tmpLiveType = (LiveType)tmpRecipe.resourceLiveType[i];
            nestElementPartsImage[i].sprite = UI_InGameUIManager.LiveThumbnail[tmpLiveType][tmpLiveIndex];

            int tmpCount = 0;
            // Counts the active creatures of the ingredient's type whose liveIndex matches.
            foreach(J_ActiveLiveInfo live in M_DataManager.Instance.dbUser.nowActiveLive[tmpLiveType]){
                if(live.liveIndex == tmpLiveIndex){
                    tmpCount++;
                }
            }
            
            // Example: with 3 required and 2 owned, the thumbnail turns gray and the text reads
            // 2/3 in red.
            if(tmpCount >= tmpRecipe.resourceRequireCount[i]){
                nestElementPartsImage[i].color = Color.white;
                nestElementCountText[i].color = Color.white;
            } else {
                nestElementPartsImage[i].color = Color.gray;
                nestElementCountText[i].color = Color.red;
            }
            nestElementCountText[i].text = tmpCount + "/" + tmpRecipe.resourceRequireCount[i];
        }
    }
}
