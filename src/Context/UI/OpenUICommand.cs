using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Opens a screen: an open one is shown again on top, a cached one is shown again, else its
    /// prefab is copied into a new canvas of its layer under the UI canvas and its view (the
    /// class UIDefine.NameDefineDict gives) is added and shown.
    /// </summary>
    public class OpenUICommand : CommandBase
    {
        public class CommandParam
        {
            public UIDefine.Name UIName;
            /// <summary>What the view reads through its ShowParams.</summary>
            public object[] ShowParams;
        }

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            var uiName = Param.UIName;
            KeyValuePair<Type, GameObject> define;
            if (!UIDefine.NameDefineDict.TryGetValue(uiName, out define))
            {
                LogManager.LogError("OpenUICommand: no view is defined for ", uiName);
                return;
            }
            UIModel.OpenUIStartTime = ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();

            var state = UIModel.GetActiveUI(uiName);
            if (state != null && state.UIView == null)
            {
                // Its view was destroyed with the scene: the screen is loaded anew.
                UIModel.ActiveUIViews.Remove(state);
                state = null;
            }
            if (state == null)
            {
                state = TakeCached(uiName) ?? Load(uiName, define);
                if (state == null)
                {
                    return;
                }
            }
            UIModel.ActiveUIViews.Remove(state);
            UIModel.ActiveUIViews.Add(state);
            state.UIView.Show(true, Param.ShowParams);
            // Show may move a popup to a new canvas on another layer; the screen's canvas keeps
            // one name.
            state.UIView.Canvas.name = uiName + "Canvas";
        }

        private UILoadState TakeCached(UIDefine.Name uiName)
        {
            UIModel.CachedUIView cached;
            if (!UIModel.CachedUIViewDict.TryGetValue(uiName, out cached))
            {
                return null;
            }
            UIModel.CachedUIViewDict.Remove(uiName);
            UIModel.NextCheckDestroyedCachedUIViews.Remove(uiName);
            return cached.UILoadState.UIView != null ? cached.UILoadState : null;
        }

        /// <summary>
        /// Copies the screen's prefab (the dictionary's, else the one at its resource path) into a
        /// new canvas, still hidden, and adds its view.
        /// </summary>
        private UILoadState Load(UIDefine.Name uiName, KeyValuePair<Type, GameObject> define)
        {
            var data = UIConfig.GetUIData(uiName);
            var template = UIModel.GetCanvas(data.SortingLayerType);
            if (template == null)
            {
                LogManager.LogError("OpenUICommand: no UI canvas to open ", uiName, " in");
                return null;
            }
            var canvas = template.gameObject.Instantiate(template.transform.parent);
            canvas.SetActiveSilent(false);

            var state = new UILoadState { UIName = uiName, UIData = data };
            GameObject go;
            if (define.Value != null)
            {
                go = define.Value.Instantiate(canvas.transform);
            }
            else
            {
                var loader = RInstancePrefabLoader.Load(data.ResourcePath, true, canvas.transform);
                state.UIResourceLoader = loader;
                go = loader.Instance;
            }
            if (go == null)
            {
                LogManager.LogError("OpenUICommand: no prefab for ", uiName, " at ", data.ResourcePath);
                AbstractResourceLoader.Release(ref state.UIResourceLoader);
                canvas.Destroy();
                return null;
            }
            go.name = uiName.ToString();

            var view = (UIView)(go.GetComponent(define.Key) ?? go.AddComponent(define.Key));
            view.UILoadState = state;
            view.UIName = uiName;
            view.UIData = data;
            view.SortingLayerType = data.SortingLayerType;
            view.Canvas = canvas.GetComponent<Canvas>();
            state.UIView = view;
            return state;
        }
    }
}
