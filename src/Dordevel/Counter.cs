using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    /// <summary>
    /// Counts the Text on the same object toward number in half a second of real time, so it
    /// also runs while the game is paused.
    /// </summary>
    public class Counter : MonoBehaviour
    {
        public int number;

        float shown;
        int target;
        float speed;
        Func<float, string> formatter;

        public void SetFormatter(Func<float, string> formatter)
        {
            this.formatter = formatter;
            Write();
        }

        /// <summary>
        /// Jumps to n without counting.
        /// </summary>
        public void ForceSetNumber(int n)
        {
            number = n;
            target = n;
            shown = n;
            Write();
        }

        void Update()
        {
            if (shown == number)
            {
                return;
            }
            if (target != number)
            {
                target = number;
                speed = Mathf.Abs(number - shown) / 0.5f;
            }
            shown = Mathf.MoveTowards(shown, number, Mathf.Max(1f, speed * Time.unscaledDeltaTime));
            Write();
        }

        void Write()
        {
            GetComponent<Text>().text = formatter != null ? formatter(shown) : Mathf.Round(shown).ToString();
        }
    }
}
