using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// The turntable's wheel: StartTurn spins it the given full turns and on to the slot, then
    /// hands the slot index to the callback that Init set.
    /// </summary>
    public class ZhuanPanControl : MonoBehaviour
    {
        public float Duration = 3f;

        private Action<int> _onStop;

        public bool Spinning { get; private set; }

        public void Init(Action<int> onStop)
        {
            _onStop = onStop;
        }

        public void StartTurn(int turns, int index, int slotCount)
        {
            Spinning = true;
            StartCoroutine(Turn(turns * 360f + index * 360f / slotCount, index));
        }

        private IEnumerator Turn(float angle, int index)
        {
            for (float time = 0; time < Duration; time += Time.deltaTime)
            {
                transform.localEulerAngles = new Vector3(0, 0, -angle * time / Duration);
                yield return null;
            }
            transform.localEulerAngles = new Vector3(0, 0, -angle);
            Spinning = false;
            if (_onStop != null)
            {
                _onStop(index);
            }
        }
    }
}
