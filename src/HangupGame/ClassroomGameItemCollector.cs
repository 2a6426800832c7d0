/*
 * Takes books from students touching this trigger: once on entry, then again each time the stay
 * timer reaches _TriggerDelay while a student stays. Update advances the timer only between an
 * entry and an exit, and an exit resets it.
 */
using UnityEngine;

namespace HangupGame
{
    public class ClassroomGameItemCollector : GameBase
    {
        public float _TriggerDelay = 0.1f;
        public int _GetBookPerTrigger = 1;
        private float _TriggerStayTimer;
        private bool _TriggerStartFlag;
        private Student currentTriggetTarget;

        protected override void OnAwake()
        {

        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.name.Contains("student")) return;
            currentTriggetTarget = other.GetComponent<Student>();
            if(null != currentTriggetTarget)
            {
                _TriggerStartFlag = true;
                _TriggerStayTimer = 0;
                currentTriggetTarget.TryGetBook(_GetBookPerTrigger);
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (!other.name.ToLower().Contains("student")) return;
            // A negative delay stops repeat collections but not the one made on entry.
            if (_TriggerDelay < 0) return;
            // With a delay of 0.5, a book is taken on entry and again at the first stay callback
            // after 0.5 seconds, then the timer restarts.
            if (_TriggerStayTimer >= _TriggerDelay)
            {
                _TriggerStayTimer = 0;
                currentTriggetTarget = other.GetComponent<Student>();
                if (null != currentTriggetTarget)
                {
                    currentTriggetTarget.TryGetBook(_GetBookPerTrigger);
                }
            }
        }
        
        private void OnTriggerExit2D(Collider2D other)
        {
            // Runs for every collider that leaves, not only students; the timer stays at zero
            // until the next student entry.
            _TriggerStayTimer = 0;
            _TriggerStartFlag = false;
        }

        private void Update()
        {
            if (_TriggerStartFlag)
            {
                _TriggerStayTimer += Time.deltaTime;
            }
        }

    }
}
