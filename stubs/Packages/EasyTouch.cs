// Stand-in for EasyTouch (HedgehogTeam.EasyTouch) and EasyTouch Controls' ETCInput: works out pinch
// and swipe gestures from the touches Input reports each frame.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type;
        public int touchCount;
        public float deltaPinch;
        public Vector2 position, deltaPosition;
    }

    public static class EasyTouch
    {
        public enum EvtType { On_TouchStart, On_TouchDown, On_TouchUp, On_Swipe, On_SwipeEnd, On_Pinch, On_PinchIn, On_PinchOut }
        public delegate void GestureHandler(Gesture gesture);
        public static event GestureHandler On_PinchIn, On_PinchOut, On_SwipeEnd;
        public static event System.Action On_PinchEnd;
        /// <summary>This frame's gesture, null while no finger is down.</summary>
        public static Gesture current;
        static bool swiping, pinching;

        static EasyTouch() { Host.preUpdateHooks.Add(Detect); }

        static void Detect()
        {
            Touch[] touches = Input.Touches;
            current = null;
            if (touches.Length >= 2)
            {
                Touch a = touches[0], b = touches[1];
                float now = (a.position - b.position).magnitude;
                float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
                current = new Gesture { type = EvtType.On_Pinch, touchCount = touches.Length, deltaPinch = Mathf.Abs(now - before), position = a.position };
                pinching = true;
                if (now < before) { current.type = EvtType.On_PinchIn; if (On_PinchIn != null) On_PinchIn(current); }
                else if (now > before) { current.type = EvtType.On_PinchOut; if (On_PinchOut != null) On_PinchOut(current); }
                return;
            }
            if (pinching)
            {
                pinching = false;
                if (On_PinchEnd != null) On_PinchEnd();
            }
            if (touches.Length == 0) return;
            Touch t = touches[0];
            current = new Gesture { type = EvtType.On_TouchDown, touchCount = 1, position = t.position, deltaPosition = t.deltaPosition };
            // Any Moved phase counts as a swipe here, however short; EasyTouch also applies its
            // own swipe and pinch thresholds.
            if (t.phase == TouchPhase.Began) { current.type = EvtType.On_TouchStart; swiping = false; }
            else if (t.phase == TouchPhase.Moved) { current.type = EvtType.On_Swipe; swiping = true; }
            else if (t.phase == TouchPhase.Ended)
            {
                current.type = swiping ? EvtType.On_SwipeEnd : EvtType.On_TouchUp;
                if (swiping && On_SwipeEnd != null) On_SwipeEnd(current);
                swiping = false;
            }
        }
    }
}

public static class ETCInput
{
    /// <summary>
    /// Does nothing here; in EasyTouch Controls this makes the named axis drive the given
    /// transform.
    /// </summary>
    public static void SetAxisDirecTransform(string axisName, Transform transform) { }
}
