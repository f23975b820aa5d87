// Stands in for DOTween's static DOTween class and its hidden driver component (DG.Tweening):
// the driver is made on the first tween and steps every tween each frame by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static DOTweenComponent driver;

        static DOTween()
        {
            EngineHost.PlayStopped += () => { Tween.all.Clear(); driver = null; };
        }

        internal static void Driver()
        {
            if (driver != null) return;
            GameObject tmpObject = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(tmpObject);
            driver = tmpObject.AddComponent<DOTweenComponent>();
        }

        public static void Kill(object targetOrId)
        {
            Tween.all.RemoveAll(t => t.target == targetOrId);
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween tmpTween in new List<Tween>(Tween.all))
            {
                if (!Tween.all.Contains(tmpTween) || !tmpTween.playing) continue;
                // A tween whose target was destroyed stops, as DOTween's safe mode does.
                if (tmpTween.target is Object tmpTarget && tmpTarget == null) { tmpTween.Kill(); continue; }
                tmpTween.Step(Time.deltaTime);
            }
        }
    }
}
