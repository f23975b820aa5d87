/*
 * One purchasable package entry. Each time it is enabled it writes its dollar price from VarList
 * by packageIndex; its buttons start the purchase or toggle the detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PackageElement : MonoBehaviour
{
    public Text priceText;
    public int packageIndex;
    public GameObject detailPanel;

    private void OnEnable()
    {
        priceText.text = "$ " + VarList.inAppPackagePrice[packageIndex];
    }
    public void ClickBuyPackage()
    {
        M_SoundManager.Instance.click.Play();
        IapManager.Instance.BuyPakage(packageIndex);
    }
    public void ActiveDetail(bool param)
    {
        detailPanel.SetActive(param);
    }
}
