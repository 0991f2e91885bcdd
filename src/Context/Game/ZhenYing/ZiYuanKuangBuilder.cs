/*
 * Persistent Unity singleton with a parameterless Init entry point.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.ZhenYing
{
    /// <summary>
    /// 资源矿构建者
    /// </summary>
    public class ZiYuanKuangBuilder : UnitySingletonPersistent<ZiYuanKuangBuilder>
    {
        public void Init()
        {
        }
    }
}
