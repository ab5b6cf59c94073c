// Stand-in for DOTween (DG.Tweening): no animation runs; each shortcut sets the end value at once and
// returns a tween that is already complete.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public abstract class Tween { }

    public sealed class Tweener : Tween
    {
        internal Tweener() { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            target.localScale = endValue;
            return new Tweener();
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            target.color = endValue;
            return new Tweener();
        }
    }
}
