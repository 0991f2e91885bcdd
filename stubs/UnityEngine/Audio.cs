// Stand-in for UnityEngine (plain, for running the game without Unity): AudioClip and AudioSource (playing only records state; no sound).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float _length;

        public float length
        {
            get => _length;
            set => _length = value;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _mute;
        private float _endTime;
        private bool _playing;

        public AudioClip clip
        {
            get => _clip;
            set => _clip = value;
        }

        public float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp01(value);
        }

        public bool loop
        {
            get => _loop;
            set => _loop = value;
        }

        public bool mute
        {
            get => _mute;
            set => _mute = value;
        }

        /// <summary>Playing while a looping clip plays, or until a clip's length has passed.</summary>
        public bool isPlaying => _playing && (_loop || Time.time < _endTime);

        public void Play()
        {
            _playing = _clip != null;
            _endTime = Time.time + (_clip != null ? _clip.length : 0f);
        }

        public void Stop() => _playing = false;
    }
}
