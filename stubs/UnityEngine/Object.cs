// Stand-in for UnityEngine (plain, for running the game without Unity): Object, the base of engine objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _instanceId = ++_nextId;
        private string _name = "";

        internal bool IsDestroyed { get; set; }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value ?? "";

        public int GetInstanceID() => _instanceId;

        /// <summary>A field-for-field copy with its own identity (Instantiate of a plain asset).</summary>
        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = ++_nextId;
            return copy;
        }

        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDestroyed;
        public override int GetHashCode() => _instanceId;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDestroyed;
            bool bNull = b is null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.IsDestroyed;

        // ---- creation ----

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, false, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, false, (position, rotation));
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, null);

        // ---- destruction ----

        /// <summary>Destroys at the end of the current frame (or after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null)
            {
                return;
            }
            World.QueueDestroy(obj, t);
        }

        /// <summary>
        /// The allowDestroyingAssets flag is ignored, so an asset is destroyed like any object,
        /// whereas Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (!(obj is null))
            {
                World.DestroyNow(obj);
            }
        }

        /// <summary>The stand-in has one scene that is never unloaded, so every object already survives.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }
}
