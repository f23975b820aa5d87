/*
 * Patrols this object back and forth one unit along local x from its start position, flipping its
 * x scale to face each way. Each move and each pause lasts a random 1 to 3 seconds, and the loop
 * starts on enable and stops on disable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class O_FishInObject : MonoBehaviour
{
    float startPosX;
    float endPosX;

    Transform trans;

    void Awake()
    {
        trans = transform;
        startPosX = transform.localPosition.x;
        endPosX = startPosX + 1f;
    }

    public IEnumerator Move()
    {
        while (true)
        {
            trans.localScale = new Vector3(1f, 1f, 1f);
            float tmpTime1 = Random.Range(1f, 3f);
            trans.DOLocalMoveX(endPosX, tmpTime1);
            // Waits out the move plus a random pause before turning back.
            yield return new WaitForSeconds(tmpTime1 + Random.Range(1f, 3f));

            trans.localScale = new Vector3(-1f, 1f, 1f);
            float tmpTime2 = Random.Range(1f, 3f);
            trans.DOLocalMoveX(startPosX, tmpTime2);
            yield return new WaitForSeconds(tmpTime2 + Random.Range(1f, 3f));
        }
    }

    void OnEnable()
    {
        StartCoroutine(Move());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
