/*
 * Spawns a Text object under a parent and makes it rise in local space at RiseSpeed units a
 * second, counting elapsed time in Update until it reaches LifeSeconds, when Destroy is called on
 * its GameObject; Create sets the lifetime and text right after adding the component, so Update
 * reads them from the first frame.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI.Message.FlyingMessage
{
    /// <summary>
    /// A text that floats up for a while and then destroys itself.
    /// </summary>
    public class FlyingMessageView : MonoBehaviour
    {
        /// <summary>Units a second the text rises.</summary>
        public const float RiseSpeed = 60f;

        public float LifeSeconds;
        private float _elapsed;

        public Text Text { get; private set; }

        public static FlyingMessageView Create(Transform parent, string text, float lifeSeconds)
        {
            var go = new GameObject("FlyingMessage");
            go.transform.SetParent(parent, false);
            var view = go.AddComponent<FlyingMessageView>();
            view.LifeSeconds = lifeSeconds;
            view.Text = go.AddComponent<Text>();
            view.Text.text = text;
            return view;
        }

        private void Update()
        {
            _elapsed += Time.deltaTime;
            transform.localPosition += Vector3.up * (RiseSpeed * Time.deltaTime);
            // A LifeSeconds of zero or less ends the message on its first Update.
            if (_elapsed >= LifeSeconds)
            {
                gameObject.Destroy();
            }
        }
    }
}
