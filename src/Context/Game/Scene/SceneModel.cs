using com.bribevex.Common;

namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// The scene context's model; the game plays in one scene, so it keeps nothing.
    /// </summary>
    public class SceneModel : Singleton<SceneModel>, IModelSingleton
    {
        public void Init() { }

        public void Clear() { }

        public void OnLoadData() { }

        public void OnHumanLoginBefore() { }

        public void OnHumanLogin() { }

        public void OnHumanLoginAfter() { }

        public void AfterEnterHallScene() { }

        public void Tick(float deltaTimeInSecond) { }
    }
}
