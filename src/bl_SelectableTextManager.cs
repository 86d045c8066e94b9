/// <summary>
/// Collects the bl_SelectableText components under this object once in Awake. OnEnter and OnExit
/// forward the matching call to each of them, and return early when there are none.
/// </summary>
public class bl_SelectableTextManager : UnityEngine.MonoBehaviour
{
    #region
    private bl_SelectableText[] AllSelectables;

    void Awake()
    {
        AllSelectables = this.GetComponentsInChildren<bl_SelectableText>();
    }
    public void OnEnter()
    {
        if (this.AllSelectables.Length <= 0)
            return;

        foreach (var item in AllSelectables) item.OnEnter();
    }
    public void OnExit()
    {
        if (this.AllSelectables.Length <= 0)
            return;

        foreach (var item in AllSelectables) item.OnExit();
    }
    #endregion
}
