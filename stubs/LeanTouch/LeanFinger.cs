// Stands in for Lean Touch's LeanFinger: the finger a gesture reports, with its screen position.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition;
    }
}
