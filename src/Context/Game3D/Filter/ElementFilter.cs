/*
 * Composable element filters. Each filter tests its own condition and, through InnerChecker, its
 * optional inner filter, so nesting filters in constructors forms an AND of several tests.
 */
namespace com.bribevex.Context.Game3D.Filter
{
    public abstract class ElementFilter
    {
        public ElementFilter innerFilter;
        public abstract bool filter(Element src,Element dst);


        protected bool InnerChecker(Element src,Element dst)
        {
            // A null inner filter passes, which ends the chain.
            if (innerFilter == null) return true;
            return innerFilter.filter(src, dst);
        }
    }

    /// <summary>
    /// 检测是否相同颜色
    /// </summary>
    public class ElementSameColor : ElementFilter
    {
        public ElementSameColor(ElementFilter innerFilter=null)
        {
            this.innerFilter = innerFilter;
        }
        public override bool filter(Element src, Element dst)
        {
            // The inner filter is checked first and short-circuits the colour comparison.
            return InnerChecker(src, dst) && src.Color == dst.Color;
        }
    }

    public class ElementSameType<T> : ElementFilter
    {
        public ElementSameType(ElementFilter innerFilter = null)
        {
            this.innerFilter = innerFilter;
        }
        public override bool filter(Element src, Element dst)
        {
            // Only dst is checked, and the match is exact: a subclass of T fails, and src is not
            // type-checked.
            return InnerChecker(src, dst) && dst.GetType() == typeof(T);
        }
    }
}
