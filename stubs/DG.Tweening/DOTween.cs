// Stand-in for DOTween (asset, not rebuilt): no member is called; this type only makes the namespace exist.
namespace DG.Tweening
{
    internal static class DOTween { }
}
