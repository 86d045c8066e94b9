// Stand-in for PlayMaker's PlayMakerFSM component. The FSM graphs are scene content and are not
// rebuilt: a scene builder names the FSM and registers, with On, what each event should do.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker { }

public class PlayMakerFSM : UnityEngine.MonoBehaviour
{
    public string FsmName = "FSM";

    readonly Dictionary<string, List<Action>> handlers = new Dictionary<string, List<Action>>();

    public void On(string eventName, Action handler)
    {
        if (!handlers.TryGetValue(eventName, out var list)) handlers[eventName] = list = new List<Action>();
        list.Add(handler);
    }

    public void SendEvent(string eventName)
    {
        if (handlers.TryGetValue(eventName, out var list))
            foreach (var handler in list.ToArray()) handler();
    }
}
