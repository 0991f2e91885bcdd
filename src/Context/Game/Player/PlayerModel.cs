using com.bribevex.Common;

namespace com.bribevex.Context.Game.Player
{
    /// <summary>
    /// The player context's model; the player's data itself is kept by GameRecord and IdiomModel.
    /// </summary>
    public class PlayerModel : Singleton<PlayerModel>, IModelSingleton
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
