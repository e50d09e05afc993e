/*
 * Shows one button per floor under this transform and reports the clicked floor's key through
 * ClickOnFloor. Set rebuilds the list from scratch: Clear drops the button subscriptions and
 * destroys the previous instances first.
 */
using System.Collections.Generic;
using Core.Utils.TourMetaDataDeserializing;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace App.Presentation.Play
{
    public class FloorList : MonoBehaviour
    {
        public CompositeDisposable Subs = new CompositeDisposable();
        public Subject<int> subj = new Subject<int>();
        
        public GameObject prefab;
        public List<GameObject> objects;

        public System.IObservable<int> ClickOnFloor
        {
            get { return subj; }
        }
        
        public void Set(IDictionary<int, Floor> data)
        {
            Clear();
            foreach (var floor in data)
            {
                // Each instance needs a Button and a TextMeshProUGUI child, or the calls below
                // fail on null.
                var go = Object.Instantiate(prefab, transform);
                go.GetComponent<Button>()
                    .OnClickAsObservable()
                    .Subscribe(unit =>
                    {
                        // The foreach variable is scoped to each iteration, so every button
                        // reports its own floor key.
                        subj.OnNext(floor.Key);
                    })
                    .AddTo(Subs);
                go.GetComponentInChildren<TextMeshProUGUI>().text = "Floor " + floor.Key;
                objects.Add(go);
            }
        }

        public void Clear()
        {
            // Clear disposes the current subscriptions but leaves Subs usable for the next Set.
            Subs.Clear();
            foreach(var o in objects)
            {
                Destroy(o);
            }

            objects.Clear();
        }
    }
}
