// Stand-in for DOTween (plain, for running the game without Unity): the typed tweener (DG.Tweening.Core) and the plugin option types (DG.Tweening.Plugins.Options).
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// A tweener of a <typeparamref name="T1"/> value towards a <typeparamref name="T2"/> end. When it starts it reads
    /// the current value and asks its plan for the value at each eased ratio 0..1.
    /// </summary>
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 endValue;
        public TPlugOptions plugOptions;

        private readonly Func<T1, T2, bool, Func<float, T1>> plan;
        private Func<float, T1> valueAt;

        internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<T1, T2, bool, Func<float, T1>> plan)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.plan = plan;
        }

        internal override void Capture() => valueAt = plan(getter(), endValue, isRelative);

        internal override void Apply(float eased) => setter(valueAt(eased));
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct PathOptions
    {
    }
}
