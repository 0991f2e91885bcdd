using com.bribevex.SDK.UI;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// The Strange view under every screen. When it wakes it fills its AutoUIInject members from
    /// its children; it registers with its context (injection, its [PostConstruct] and its
    /// mediators) at Start rather than at Awake, because the opening command shows a new screen
    /// first: its first init then already sees the show's parameters.
    /// </summary>
    public class UIViewBase : View
    {
        protected override void Awake()
        {
            AutoInjectUI.Inject(this, transform);
        }
    }
}
