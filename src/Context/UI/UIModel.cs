using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// The UI's state: the UI canvas, the open screens (bottom to top), the closed screens kept
    /// for a quick reopen, the canvas of each sorting layer and the broadcast column.
    /// </summary>
    public class UIModel : Singleton<UIModel>
    {
        /// <summary>A closed screen kept until DestroyTimeInSeconds (program run time).</summary>
        public class CachedUIView
        {
            public UILoadState UILoadState;
            public long DestroyTimeInSeconds;
        }

        public readonly List<UILoadState> ActiveUIViews = new List<UILoadState>();
        public readonly Dictionary<UIDefine.Name, CachedUIView> CachedUIViewDict = new Dictionary<UIDefine.Name, CachedUIView>();
        /// <summary>The cached Temp screens, checked by Tick.</summary>
        public readonly List<UIDefine.Name> NextCheckDestroyedCachedUIViews = new List<UIDefine.Name>();

        private readonly Dictionary<SortingLayerType, Canvas> _canvases = new Dictionary<SortingLayerType, Canvas>();
        private readonly Dictionary<UIDefine.Name, Camera> _ui3DActorCameras = new Dictionary<UIDefine.Name, Camera>();
        private Canvas _promptCanvas;

        /// <summary>The scene's UI canvas (tagged UIRoot); every screen's canvas goes under it.</summary>
        public GameObject UICanvasGo { get; set; }

        /// <summary>The bar that shows broadcast lines.</summary>
        public GameObject GuangBoColumn { get; set; }

        /// <summary>Run time (seconds) when the last open began; -1 once the screen is shown.</summary>
        public double OpenUIStartTime { get; set; } = -1;

        public bool IsShowWaitServerResponse { get; set; }

        public bool UIBlockRaycastShow { get; set; }

        /// <summary>The open screen of that name, or null.</summary>
        public UILoadState GetActiveUI(UIDefine.Name uiName)
        {
            return ActiveUIViews.Find(state => state.UIName == uiName);
        }

        /// <summary>The parameters the screen was last shown with (open or cached), or null.</summary>
        public UIView.ShowParam GetStateKeepParam(UIDefine.Name uiName)
        {
            var state = GetActiveUI(uiName);
            CachedUIView cached;
            if (state == null && CachedUIViewDict.TryGetValue(uiName, out cached))
            {
                state = cached.UILoadState;
            }
            return state != null && state.UIView != null ? state.UIView.ShowParams : null;
        }

        /// <summary>
        /// The canvas of a sorting layer, which screens' canvases are copied from: the UI canvas's
        /// child of the layer's name, or else an inactive one made there.
        /// </summary>
        public Canvas GetCanvas(SortingLayerType sortingLayerType)
        {
            Canvas canvas;
            if (_canvases.TryGetValue(sortingLayerType, out canvas) && canvas != null)
            {
                return canvas;
            }
            if (UICanvasGo == null)
            {
                return null;
            }
            var layerName = sortingLayerType.ToString();
            var child = UICanvasGo.transform.Find(layerName);
            if (child == null)
            {
                var go = new GameObject(layerName);
                go.SetActive(false);
                go.transform.SetParent(UICanvasGo.transform, false);
                child = go.transform;
            }
            canvas = child.gameObject.TouchComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = layerName;
            _canvases[sortingLayerType] = canvas;
            return canvas;
        }

        /// <summary>A shown canvas on the ToolTips layer, for prompts and the broadcast column.</summary>
        public Canvas PromptCanvas
        {
            get
            {
                if (_promptCanvas == null)
                {
                    var template = GetCanvas(SortingLayerType.ToolTips);
                    if (template == null)
                    {
                        return null;
                    }
                    var go = template.gameObject.Instantiate(template.transform.parent);
                    go.name = "Prompt";
                    go.SetActiveSilent(true);
                    _promptCanvas = go.GetComponent<Canvas>();
                }
                return _promptCanvas;
            }
        }

        /// <summary>The camera that renders the screen's 3D model, or null when it has none.</summary>
        public Camera GetUI3DActorCamera(UIDefine.Name uiName)
        {
            Camera camera;
            return _ui3DActorCameras.TryGetValue(uiName, out camera) ? camera : null;
        }

        public void SetUI3DActorCamera(UIDefine.Name uiName, Camera camera)
        {
            _ui3DActorCameras[uiName] = camera;
        }

        public void RemoveUI3DActorCamera(UIDefine.Name uiName)
        {
            _ui3DActorCameras.Remove(uiName);
        }

        /// <summary>
        /// Ticks the shown screens (their OnTickSignal) and destroys the cached Temp screens whose
        /// time is up (a reopened one is no longer cached).
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            foreach (var state in ActiveUIViews.ToArray())
            {
                if (state.UIView != null && state.UIView.IsActive)
                {
                    state.UIView.OnTickSignal.Dispatch(deltaTimeInSecond);
                }
            }
            if (NextCheckDestroyedCachedUIViews.Count == 0)
            {
                return;
            }
            var now = (long)ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            for (var i = NextCheckDestroyedCachedUIViews.Count - 1; i >= 0; i--)
            {
                var uiName = NextCheckDestroyedCachedUIViews[i];
                CachedUIView cached;
                if (!CachedUIViewDict.TryGetValue(uiName, out cached))
                {
                    NextCheckDestroyedCachedUIViews.RemoveAt(i);
                }
                else if (cached.DestroyTimeInSeconds <= now)
                {
                    NextCheckDestroyedCachedUIViews.RemoveAt(i);
                    CachedUIViewDict.Remove(uiName);
                    cached.UILoadState.DoDispose();
                }
            }
        }
    }
}
