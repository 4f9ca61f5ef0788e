// Stand-in for Unity's UI module (namespace UnityEngine.UI), part of the engine stand-in: Image and Text
// with only the members that the game's scripts use.
using System;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1;

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
