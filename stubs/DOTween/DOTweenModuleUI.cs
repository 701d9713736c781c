// Stand-in for DOTween's UI module (DG.Tweening): DOColor on the UnityEngine.UI graphics (Image, ...).
namespace DG.Tweening
{
    using UnityEngine;
    using UnityEngine.UI;

    public static partial class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Tweener.Play(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
    }
}
