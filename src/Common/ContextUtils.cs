using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Starts the game's contexts and keeps their models.
    /// </summary>
    public static class ContextUtils
    {
        private static readonly List<IModelSingleton> s_ModelSingletons = new List<IModelSingleton>();

        /// <summary>The models handed to StartContext, in start order, each once.</summary>
        public static IModelSingleton[] AllModelSingletons
        {
            get { return s_ModelSingletons.ToArray(); }
        }

        /// <summary>
        /// Creates a GameObject named after TRoot under parent (at the scene's top without one),
        /// adds the root, which creates and starts its context, and keeps the model, if any, among
        /// AllModelSingletons.
        /// </summary>
        public static TRoot StartContext<TRoot>(Transform parent = null, IModelSingleton model = null)
            where TRoot : MonoBehaviour, IContextRoot
        {
            if (model != null && !s_ModelSingletons.Contains(model))
            {
                s_ModelSingletons.Add(model);
            }
            var go = new GameObject(typeof(TRoot).Name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            var root = go.AddComponent<TRoot>();
            root.StartContext();
            return root;
        }

        /// <summary>Ticks every model; one that throws is logged and the others still tick.</summary>
        public static void TickModel(float deltaTimeInSecond)
        {
            foreach (var model in s_ModelSingletons.ToArray())
            {
                try
                {
                    model.Tick(deltaTimeInSecond);
                }
                catch (Exception ex)
                {
                    LogManager.LogException(ex);
                }
            }
        }
    }
}
