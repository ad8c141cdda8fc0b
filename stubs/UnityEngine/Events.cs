// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>), written for this
// project: listeners added at run time, called in the order they were added. As in Unity, they are
// not serialized, so a copy made by Instantiate starts without them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
        public void RemoveListener(UnityAction call) => calls?.Remove(call);
        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls?.ToArray() ?? Array.Empty<UnityAction>())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls?.Remove(call);
        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls?.ToArray() ?? Array.Empty<UnityAction<T0>>())
            {
                call(arg0);
            }
        }
    }
}
