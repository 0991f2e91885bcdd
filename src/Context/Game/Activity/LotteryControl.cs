using System;
using System.Collections;
using UnityEngine;

namespace com.bribevex.Context.Game.Activity
{
    /// <summary>
    /// The activity's lottery board: a light runs round its slots (child MatterIconView{i}, lit
    /// by its Select child), slows down over a few laps and stops on the drawn slot, then the
    /// callback given to Init gets that slot.
    /// </summary>
    public class LotteryControl : MonoBehaviour
    {
        public const string SlotSelectPathFormat = "MatterIconView{0}/Select";

        /// <summary>Full laps before the light heads for the drawn slot.</summary>
        public int Laps = 2;
        /// <summary>Seconds of a step at the start of a turn and at its end.</summary>
        public float FastStepSeconds = 0.05f;
        public float SlowStepSeconds = 0.3f;

        private int _slotCount;
        private Action<int> _onStop;

        public bool Spinning { get; private set; }

        /// <summary>The lit slot.</summary>
        public int CurrentIndex { get; private set; }

        /// <summary>Sets the number of slots and what to call with the slot a turn stops on.</summary>
        public void Init(int slotCount, Action<int> onStop)
        {
            _slotCount = slotCount;
            _onStop = onStop;
        }

        /// <summary>
        /// Runs the light from slot startIndex to slot stopIndex; ignored while spinning or before Init.
        /// </summary>
        public void StartTurn(int startIndex, int stopIndex)
        {
            if (Spinning || _slotCount <= 0)
            {
                return;
            }
            StartCoroutine(Turn(startIndex, stopIndex));
        }

        private IEnumerator Turn(int startIndex, int stopIndex)
        {
            Spinning = true;
            var steps = Laps * _slotCount + Wrap(stopIndex - startIndex);
            Light(Wrap(startIndex));
            for (var i = 1; i <= steps; i++)
            {
                var progress = (float)i / steps;
                yield return new WaitForSeconds(Mathf.Lerp(FastStepSeconds, SlowStepSeconds, progress * progress));
                Light(Wrap(startIndex + i));
            }
            Spinning = false;
            if (_onStop != null)
            {
                _onStop(stopIndex);
            }
        }

        private int Wrap(int index)
        {
            return (index % _slotCount + _slotCount) % _slotCount;
        }

        private void Light(int index)
        {
            CurrentIndex = index;
            for (var i = 0; i < _slotCount; i++)
            {
                var select = transform.Find(string.Format(SlotSelectPathFormat, i));
                if (select != null)
                {
                    select.gameObject.SetActive(i == index);
                }
            }
        }
    }
}
