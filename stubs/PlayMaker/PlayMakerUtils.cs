// Stand-in for PlayMaker's PlayMakerUtils: sends an event to the FSMs of a given name on an object,
// printing `fsm <object>/<fsm>: <event>` and running the handlers the scene registered for it.
using UnityEngine;

public static class PlayMakerUtils
{
    // fromFsm and eventData are always null in src; they are accepted and not used.
    public static void SendEventToGameObjectFsmByName(object fromFsm, GameObject target, string fsmName, string fsmEvent, object eventData = null)
    {
        Engine.Print($"fsm {(target == null ? "null" : target.name)}/{fsmName}: {fsmEvent}");
        if (target == null) return;
        foreach (var fsm in target.GetComponents<PlayMakerFSM>())
            if (fsm.FsmName == fsmName) fsm.SendEvent(fsmEvent);
    }
}
