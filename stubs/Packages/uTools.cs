// Stand-in for the uTools tween components: play forward or in reverse over their duration while
// enabled, driven by the frame loop.
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public abstract class uTweener : MonoBehaviour
    {
        public float duration = 1;
        public float factor;
        int direction;

        public void Play(PlayDirection dir)
        {
            direction = dir == PlayDirection.Toggle ? (factor >= 1 ? -1 : 1) : (int)dir;
            factor = direction > 0 ? 0 : 1;
            Apply(factor);
        }

        void Update()
        {
            if (direction == 0) return;
            factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
            Apply(factor);
            if (factor == 0 || factor == 1) direction = 0;
        }

        protected abstract void Apply(float f);
    }

    public class uTweenPosition : uTweener
    {
        public Vector3 from, to;
        protected override void Apply(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
    }

    public class uTweenAlpha : uTweener
    {
        public float from = 1, to;
        protected override void Apply(float f)
        {
            foreach (var g in GetComponentsInChildren<Graphic>(true))
                g.color = new Color(g.color.r, g.color.g, g.color.b, Mathf.Lerp(from, to, f));
        }
    }
}
