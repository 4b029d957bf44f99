/*
 * Shows or hides this object's MeshRenderer on field-of-view enter and leave calls, starting
 * hidden from Awake; the renderer is fetched on first use.
 */
using UnityEngine;

public class Hideable : MonoBehaviour,IHideable
{
    private MeshRenderer render;

     void Awake()
    {
        OnFOVLeave();
    }
    public void OnFOVEnter()
    {

        if (render == null)
            render = GetComponent<MeshRenderer>();

        render.enabled = true;
    }

    public void OnFOVLeave()
    {

        if (render == null)
            render = GetComponent<MeshRenderer>();

        render.enabled = false;
    }
}
