// Stand-in for DOTween (DG.Tweening): the tween components hold their play state and print a line
// when a script plays, restarts or pauses them; DOTweenPath calls onComplete after its duration.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; }

        public void DOPlay()
        {
            if (!isPlaying) Engine.Output("[tween] " + name + " plays");
            isPlaying = true;
        }

        public void DORestart()
        {
            isPlaying = true;
            Engine.Output("[tween] " + name + " restarts");
        }

        public void DOPause()
        {
            if (isPlaying) Engine.Output("[tween] " + name + " pauses");
            isPlaying = false;
        }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public UnityEvent onComplete = new UnityEvent();
        float elapsed = -1;

        public void DORestart() { elapsed = 0; }

        void Update()
        {
            if (elapsed < 0) return;
            elapsed += Time.deltaTime;
            if (elapsed < duration) return;
            elapsed = -1;
            onComplete.Invoke();
        }
    }
}
