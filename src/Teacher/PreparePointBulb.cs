/*
 * Represents one bulb that jumps from a start point to a landing point and, once picked, flies to
 * the prepare-point icon, shrinks to zero and destroys itself. Pickup runs at most once, and the
 * sequence it returns lets the caller join every bulb's animation into one group. Destroying the
 * object kills both tweens.
 */
using DG.Tweening;
using UnityEngine;

namespace Teacher
{
    public class PreparePointBulb : GameBase
    {
        public PreparePointBulbCreator _Group { get; set; }

        public bool _HasPiced { get; private set; }

        Sequence _PickupSeq;

        Sequence _JumpSeq;

        private Transform _MoveTarget
            => DataPannel<PreparePoint>.Instance._Icon.transform;

        public Sequence PickUp()
        {
            // A repeat pickup returns null, so the caller has nothing to join.
            if (_HasPiced)
            {
                return null;
            }

            _HasPiced = true;
            _PickupSeq = DOTween.Sequence();

            // Reparenting beside the icon and moving to the last sibling draws the bulb above that
            // parent's other children while it flies.
            this.transform.SetParent(_MoveTarget.parent);
            this.transform.SetAsLastSibling();
            _PickupSeq.Append(this.transform.DOMove(_MoveTarget.transform.position, 1f));
            _PickupSeq.Append(this.transform.DOScale(Vector3.zero, 0.1f));

            _PickupSeq.OnComplete(() =>
            {
                // This is Unity's destroyed-object check, because the creator may already have
                // destroyed this bulb.
                if (null == this)
                {
                    return;
                }

                Destroy(gameObject);
            });

            return _PickupSeq;
        }

        public void Jump(Vector2 startWorldPos, Vector2 targetWorldPos)
        {
            base.gameObject.transform.position = startWorldPos;

            // The integer overload excludes the maximum, so this gives 2, 3 or 4. For example,
            // force 3 at scale 1 gives a jump height of 45 and a duration of min(1, 0.9) = 0.9.
            float firstJumpForce = Random.Range(2, 5);

            float titlScale = (base.gameObject.transform.lossyScale.x + base.gameObject.transform.lossyScale.y) / 2;

            _JumpSeq = base.gameObject.transform.DOJump((Vector3) targetWorldPos,
                    firstJumpForce * titlScale * 15,
                    3,
                    Mathf.Min(1f, firstJumpForce * 0.3f))
                .SetEase(Ease.Flash);
        }
        
        protected override void OnAwake()
        {
        }

        protected override void OnGameObjectDestroy()
        {
            base.OnGameObjectDestroy();
            _PickupSeq?.Kill();
            _JumpSeq?.Kill();
        }
    }
}
