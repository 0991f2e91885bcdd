namespace com.bribevex.Common
{
    /// <summary>
    /// A context's model, handed to ContextUtils.StartContext so that it is kept in
    /// ContextUtils.AllModelSingletons: the game initializes each one (Init, then OnLoadData) once
    /// the contexts are started, and ticks them every frame (ContextUtils.TickModel).
    /// </summary>
    public interface IModelSingleton
    {
        /// <summary>Sets the model up: its listeners and its saved data.</summary>
        void Init();

        /// <summary>Forgets the player's data.</summary>
        void Clear();

        /// <summary>Reads what the model needs from the loaded tables and configs.</summary>
        void OnLoadData();

        void OnHumanLoginBefore();

        void OnHumanLogin();

        void OnHumanLoginAfter();

        void AfterEnterHallScene();

        void Tick(float deltaTimeInSecond);
    }
}
