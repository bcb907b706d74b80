// Stand-in for UniRx's trigger components and UI extensions (UniRx.Triggers, UniRx): pointer events of
// a GameObject as observables (a trigger component per event kind is added to it), Button clicks and
// Toggle/Slider values as observables (current value first, then each change).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UniRx.Triggers
{
    /// <summary>
    /// There is no OnDestroy here, so a stream is never completed when its object is destroyed,
    /// whereas UniRx's trigger components send OnCompleted to their subscribers on destroy.
    /// </summary>
    public abstract class ObservablePointerTriggerBase : MonoBehaviour
    {
        // Not serialised, so a copy made by Instantiate starts with no subject of its own.
        [NonSerialized] Subject<PointerEventData> subject;

        internal IObservable<PointerEventData> Stream => subject ?? (subject = new Subject<PointerEventData>());

        protected void Push(PointerEventData eventData)
        {
            if (subject != null) subject.OnNext(eventData);
        }
    }

    public class ObservablePointerClickTrigger : ObservablePointerTriggerBase, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData) { Push(eventData); }
    }

    public class ObservablePointerEnterTrigger : ObservablePointerTriggerBase, IPointerEnterHandler
    {
        public void OnPointerEnter(PointerEventData eventData) { Push(eventData); }
    }

    public class ObservablePointerExitTrigger : ObservablePointerTriggerBase, IPointerExitHandler
    {
        public void OnPointerExit(PointerEventData eventData) { Push(eventData); }
    }

    public class ObservablePointerUpTrigger : ObservablePointerTriggerBase, IPointerUpHandler
    {
        public void OnPointerUp(PointerEventData eventData) { Push(eventData); }
    }

    public class ObservableDropTrigger : ObservablePointerTriggerBase, IDropHandler
    {
        public void OnDrop(PointerEventData eventData) { Push(eventData); }
    }

    public static class ObservableTriggerExtensions
    {
        /// <summary>
        /// A null component throws here, whereas UniRx returns an empty observable for it.
        /// </summary>
        static T Trigger<T>(Component component) where T : ObservablePointerTriggerBase
        {
            var t = component.GetComponent<T>();
            return t != null ? t : component.gameObject.AddComponent<T>();
        }

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component component)
        {
            return Trigger<ObservablePointerClickTrigger>(component).Stream;
        }

        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this Component component)
        {
            return Trigger<ObservablePointerEnterTrigger>(component).Stream;
        }

        public static IObservable<PointerEventData> OnPointerExitAsObservable(this Component component)
        {
            return Trigger<ObservablePointerExitTrigger>(component).Stream;
        }

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component)
        {
            return Trigger<ObservablePointerUpTrigger>(component).Stream;
        }

        public static IObservable<PointerEventData> OnDropAsObservable(this Component component)
        {
            return Trigger<ObservableDropTrigger>(component).Stream;
        }
    }
}

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.Create<Unit>(o =>
            {
                UnityAction a = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(a);
                return Disposable.Create(() => button.onClick.RemoveListener(a));
            });
        }

        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return CurrentThenChanges(() => toggle.isOn, toggle.onValueChanged);
        }

        public static IObservable<float> OnValueChangedAsObservable(this Slider slider)
        {
            return CurrentThenChanges(() => slider.value, slider.onValueChanged);
        }

        static IObservable<T> CurrentThenChanges<T>(Func<T> current, UnityEvent<T> changed)
        {
            return Observable.Create<T>(o =>
            {
                o.OnNext(current());
                UnityAction<T> a = o.OnNext;
                changed.AddListener(a);
                return Disposable.Create(() => changed.RemoveListener(a));
            });
        }
    }
}
