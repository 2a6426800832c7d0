/*
 * Spawns drink objects under a parent at random points in a zone, making each pop in and then hop
 * onto its spot, and can clear or depth-sort the spawned children. OnOpen has an empty body.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Utility;

namespace ItemSystem.Drink
{
    public class DrinkItemsCreator : MonoBehaviour
    {
        public GameObject _DrinkPrefab;
        public Transform _Parent;
        public RectTransform _RandPosZone;

        public void OnOpen()
        {
        }

        private void SortLayer()
        {
            var children = new List<Transform>();
            _Parent.ForeachChild(x => children.Add(x));
            // Children are sorted by world y ascending and each is moved to first sibling in turn,
            // so the highest ends first and is drawn behind. e.g. y values 1, 3, 2 end in order 3,
            // 2, 1, with y 1 drawn on top.
            children = children.OrderBy(x => x.transform.position.y).ToList();
            foreach (var item in children)
            {
                item.transform.SetAsFirstSibling();
            }
        }

        private void ClearInstances()
        {
            var children = new List<GameObject>();
            _Parent.ForeachChild(i => children.Add(i.gameObject));
            foreach (var item in children)
            {
                Destroy(item);
            }
        }

        private void CreateDrink(string itemID)
        {
            var tempGO = Instantiate(_DrinkPrefab);
            tempGO.transform.SetParent(_Parent, false);
            Vector2 originPos = _RandPosZone.GetRandomWorldPoint();
            // JumpTo receives the point one unit above as its start and the random point as its
            // end, so each drink appears above its spot and hops down onto it.
            Vector2 targetPos = originPos + Vector2.up;
            JumpTo(tempGO, targetPos, originPos);

            var comp = tempGO.GetComponent<DrinkItem>();
            
            if (null != comp)
            {
                comp.SetData(itemID);
            }
        }

        private void JumpTo(GameObject go, Vector2 originPos, Vector2 targetPos)
        {
            go.transform.position = originPos;
            go.transform.localScale = Vector3.zero;
            var seq = DOTween.Sequence();
            // Scale grows from zero with an overshoot after a random 0-1 s delay, then the drink
            // makes one jump of height 1.5 lasting 0.5 s.
            seq.Append(go.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(Random.Range(0f, 1f)));
            seq.Append(go.transform.DOJump(targetPos, 1.5f, 1, 0.5f).SetEase(Ease.Flash));
        }
    }
}
