// Stand-in for UnityEngine (plain, for running the game without Unity): Animation and AnimationClip (a clip "plays" for its length in game time).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float _length;

        public float length
        {
            get => _length;
            set => _length = value;
        }
    }

    public class Animation : Behaviour
    {
        [SerializeField] private AnimationClip _clip;
        [SerializeField] private List<AnimationClip> _clips = new List<AnimationClip>();
        private AnimationClip _playing;
        private float _endTime;

        public AnimationClip clip
        {
            get => _clip;
            set => _clip = value;
        }

        public bool isPlaying => _playing != null && Time.time < _endTime;

        public bool Play() => Play(_clip);

        public bool Play(string animation) => Play(GetClip(animation));

        public void Stop() => _playing = null;

        /// <summary>The clip of that name; a placeholder object makes a blank one on demand.</summary>
        public AnimationClip GetClip(string name)
        {
            foreach (var c in _clips)
            {
                if (c != null && c.name == name)
                {
                    return c;
                }
            }
            if (!gameObject.IsPlaceholder)
            {
                return null;
            }
            var blank = new AnimationClip { name = name };
            _clips.Add(blank);
            return blank;
        }

        private bool Play(AnimationClip c)
        {
            if (c == null)
            {
                return false;
            }
            _playing = c;
            _endTime = Time.time + c.length;
            return true;
        }
    }
}
