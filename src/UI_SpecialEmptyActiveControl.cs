/*
 * Shows emptyObject when no SPECIAL lives are active, checking one frame after being enabled, and
 * hides it again on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using NorvelixLibrary.EnumList;

public class UI_SpecialEmptyActiveControl : MonoBehaviour
{
    public GameObject emptyObject;

    private void OnEnable()
    {
        StartCoroutine(Cor());
    }
    public IEnumerator Cor()
    {
        yield return null;
        emptyObject.SetActive(O_GameFlow.Instance.activeLiveList[LiveType.SPECIAL].Count <= 0);
    }
    private void OnDisable()
    {
        emptyObject.SetActive(false);
    }
}
