using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK.Layout.Recycle
{
    /// <summary>
    /// Keeps the elements made from one prefab for a list: Fill replaces them with a new set.
    /// </summary>
    public class UIWrapContent : MonoBehaviour
    {
        private readonly List<GameObject> _elements = new List<GameObject>();

        public IList<GameObject> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Destroys the elements made before, then makes count copies of prefab under this
        /// object, named by their index, and hands each to onInitialize with its index.
        /// </summary>
        public void Fill(GameObject prefab, int count, Action<GameObject, int> onInitialize)
        {
            foreach (var element in _elements)
            {
                element.Destroy();
            }
            _elements.Clear();
            if (prefab == null)
            {
                return;
            }
            for (var i = 0; i < count; i++)
            {
                var element = prefab.Instantiate(transform);
                element.name = i.ToString();
                element.SetActiveSilent(true);
                _elements.Add(element);
                onInitialize(element, i);
            }
        }
    }
}
