// Stands in for DOTween Pro's DOTweenPath component (DG.Tweening): a linear path from where the
// object stands when first played through the world waypoints wps, over duration seconds at even
// speed; made paused in Awake, played from its start by DORestart; onComplete fires at the end.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public List<Vector3> wps = new List<Vector3>();
        public UnityEvent onComplete = new UnityEvent();
        public Tween tween;

        void Awake()
        {
            Transform tmpTrans = transform;
            tween = new Tween(tmpTrans, duration, () =>
            {
                List<Vector3> tmpPoints = new List<Vector3> { tmpTrans.position };
                tmpPoints.AddRange(wps);
                float tmpLength = 0f;
                for (int i = 1; i < tmpPoints.Count; i++) tmpLength += (tmpPoints[i] - tmpPoints[i - 1]).magnitude;
                return t =>
                {
                    float tmpLeft = t * tmpLength;
                    for (int i = 1; i < tmpPoints.Count; i++)
                    {
                        float tmpPart = (tmpPoints[i] - tmpPoints[i - 1]).magnitude;
                        if (tmpLeft <= tmpPart || i == tmpPoints.Count - 1)
                        {
                            tmpTrans.position = tmpPart <= 0f ? tmpPoints[i] : tmpPoints[i - 1] + (tmpPoints[i] - tmpPoints[i - 1]) * (tmpLeft / tmpPart);
                            return;
                        }
                        tmpLeft -= tmpPart;
                    }
                };
            }).OnComplete(() => onComplete.Invoke());
            tween.playing = false;
            tween.autoKill = false;
        }

        public void DORestart()
        {
            tween.Restart();
        }
    }
}
