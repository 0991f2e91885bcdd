using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.Entity;
using UnityEngine;

namespace com.bribevex.SDK.Audio
{
    /// <summary>
    /// Plays the audio table's clips, loaded through Resources from each row's ResourcePath, on
    /// AudioSources under one persistent GameObject. Music and short sounds follow the
    /// record's switches; either set can be muted for a while.
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// The audio table's kinds of sound.
        /// </summary>
        public static class AudioTypeSource
        {
            public enum AudioType
            {
                Invalid = -1,
                Music = 0,
                Short = 1,
            }
        }

        /// <summary>
        /// The sets that can be stopped or muted together.
        /// </summary>
        public enum AudioSetType
        {
            Music,
            Short,
        }

        private class Playing
        {
            public AudioId Id;
            public AudioSetType Set;
            public AudioSource Source;
        }

        private readonly GameObject _root;
        private readonly List<Playing> _playing = new List<Playing>();
        private readonly HashSet<AudioSetType> _muted = new HashSet<AudioSetType>();

        public AudioManager()
        {
            _root = new GameObject("AudioManager");
            UnityEngine.Object.DontDestroyOnLoad(_root);
        }

        /// <summary>
        /// Plays the sound of the audio table's row. With overlap a short sound plays alongside
        /// its earlier copies; without, one still playing is restarted. A music row replaces other
        /// music and goes on if already playing. Nothing plays while its switch in the record is
        /// off.
        /// </summary>
        public void PlayAudio(AudioId id, bool overlap = false)
        {
            TableTemplateAudio row = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)id);
            if (row == null)
            {
                LogManager.LogWarning("PlayAudio: no audio row ", id);
                return;
            }
            AudioSetType set = row.AudioType == AudioTypeSource.AudioType.Music ? AudioSetType.Music : AudioSetType.Short;
            if (!IsOn(set))
            {
                return;
            }
            RemoveFinished();
            if (set == AudioSetType.Music)
            {
                if (_playing.Exists(playing => playing.Id == id))
                {
                    return;
                }
                StopAudio(AudioSetType.Music);
            }
            else if (!overlap)
            {
                StopAudio(id);
            }
            AudioClip clip = Resources.Load<AudioClip>(row.ResourcePath);
            if (clip == null)
            {
                LogManager.LogWarning("PlayAudio: no clip at ", row.ResourcePath);
                return;
            }
            AudioSource source = _root.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = row.IsLoop;
            source.volume = row.DefaultVolume > 0 ? row.DefaultVolume : 1f;
            source.mute = _muted.Contains(set);
            source.Play();
            _playing.Add(new Playing { Id = id, Set = set, Source = source });
        }

        /// <summary>
        /// Stops every playing copy of the sound, then calls onStopped.
        /// </summary>
        public void StopAudio(AudioId id, Action onStopped = null)
        {
            Stop(playing => playing.Id == id);
            onStopped?.Invoke();
        }

        public void StopAudio(AudioSetType set, Action onStopped = null)
        {
            Stop(playing => playing.Set == set);
            onStopped?.Invoke();
        }

        /// <summary>
        /// Muted sounds of the set still play, unheard; unmuting makes them heard again.
        /// </summary>
        public void SetMute(AudioSetType set, bool isMute)
        {
            if (isMute)
            {
                _muted.Add(set);
            }
            else
            {
                _muted.Remove(set);
            }
            foreach (Playing playing in _playing)
            {
                if (playing.Set == set && playing.Source != null)
                {
                    playing.Source.mute = isMute;
                }
            }
        }

        private static bool IsOn(AudioSetType set)
        {
            SystemSetting system = ManagerMediator.GameRecord.System;
            return set == AudioSetType.Music ? system.IsMusicOn && system.IsSoundEffectOn : system.IsSoundEffectOn;
        }

        private void Stop(Predicate<Playing> match)
        {
            foreach (Playing playing in _playing.FindAll(match))
            {
                if (playing.Source != null)
                {
                    playing.Source.Stop();
                    UnityEngine.Object.Destroy(playing.Source);
                }
            }
            _playing.RemoveAll(match);
        }

        private void RemoveFinished()
        {
            foreach (Playing playing in _playing.FindAll(IsFinished))
            {
                if (playing.Source != null)
                {
                    UnityEngine.Object.Destroy(playing.Source);
                }
            }
            _playing.RemoveAll(IsFinished);
        }

        private static bool IsFinished(Playing playing)
        {
            return playing.Source == null || !playing.Source.isPlaying;
        }
    }
}
