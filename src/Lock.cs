using System;
using UnityEngine;
[Serializable]
public class Lock : MonoBehaviour
{
    public virtual void Update ()
    {
        // Pins the object to x -0.07 and y -6.71 every frame, keeping its z, so any other movement
        // is overwritten.
        Vector3 component = this.transform.position;
        float v;
        Vector3 z;
        float aa;
        component.x = aa = -0.07f;
        Vector3 assigned = this.transform.position = component;
        v = -6.71f;
        z = this.transform.position;
        float ab;
        z.y = ab = v;
        Vector3 transform2;
        this.transform.position = (transform2 = z);
    }
    public virtual void Main ()
    {
    }
}
