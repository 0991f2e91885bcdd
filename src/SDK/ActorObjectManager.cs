using System.Collections;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// A model shown in the game, made from its prefab when instantiated.
    /// </summary>
    public interface IActorController
    {
        /// <summary>
        /// Runs as a coroutine; the model exists when it ends.
        /// </summary>
        IEnumerator InstantiateAsync(bool isActive, PrefabPoolManager prefabPool, PrefabPoolManager.PrefabPriority priority);

        void Destroy();
    }

    /// <summary>
    /// A model placed under a camera, at the given local placement, for that camera to render.
    /// </summary>
    public class ActorController : IActorController
    {
        private readonly string _prefabPath;
        private readonly Camera _camera;
        private readonly TransformHelper.TransformData _transformData;
        private GameObject _actor;

        public ActorController(string prefabPath, Camera camera, TransformHelper.TransformData transformData)
        {
            _prefabPath = prefabPath;
            _camera = camera;
            _transformData = transformData;
        }

        public IEnumerator InstantiateAsync(bool isActive, PrefabPoolManager prefabPool, PrefabPoolManager.PrefabPriority priority)
        {
            GameObject prefab = prefabPool.GetPrefab(_prefabPath, priority);
            yield return null;
            if (prefab == null)
            {
                LogManager.LogWarning("Actor: no prefab at ", _prefabPath);
                yield break;
            }
            _actor = Object.Instantiate(prefab, _camera != null ? _camera.transform : null);
            if (_transformData != null)
            {
                _transformData.ApplyTo(_actor.transform);
            }
            _actor.SetActive(isActive);
        }

        public void Destroy()
        {
            if (_actor != null)
            {
                Object.DestroyImmediate(_actor);
                _actor = null;
            }
        }
    }

    /// <summary>
    /// The tank model of the scene, which shows itself without a RawImage.
    /// </summary>
    public class SceneTankActorController : ActorController
    {
        public SceneTankActorController(string prefabPath, Camera camera, TransformHelper.TransformData transformData)
            : base(prefabPath, camera, transformData)
        {
        }
    }

    /// <summary>
    /// Makes and removes the models that views show.
    /// </summary>
    public class ActorObjectManager
    {
        public const string ModelResourceFolder = "Prefabs/Models/";

        /// <summary>
        /// The model of that id, Prefabs/Models/&lt;id&gt; under Resources.
        /// </summary>
        public IActorController CreateUI3DActor(int modelId, Camera camera, TransformHelper.TransformData transformData)
        {
            return CreateUI3DActor(ModelResourceFolder + modelId, camera, transformData);
        }

        public IActorController CreateUI3DActor(string prefabResourcePath, Camera camera, TransformHelper.TransformData transformData)
        {
            return new ActorController(prefabResourcePath, camera, transformData);
        }

        public void DestroyObjectImmediately(IActorController actor)
        {
            actor.Destroy();
        }
    }
}
