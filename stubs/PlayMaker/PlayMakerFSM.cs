// Stand-in for PlayMaker's PlayMakerFSM component. The FSM graphs are scene content and are not
// rebuilt: a scene builder names the FSM and registers, with On, what each event should do
// ("Update": what runs each frame).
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

    // The states' every-frame actions, which a builder registers under "Update".
    void Update() => SendEvent("Update");

    public void SendEvent(string eventName)
    {
        if (handlers.TryGetValue(eventName, out var list))
            foreach (var handler in list.ToArray()) handler();
    }
}
