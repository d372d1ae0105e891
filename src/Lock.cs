/*
 * Pins the object's x and y to fixed values every frame and leaves z alone, so any other movement
 * is undone.
 */
using System;
using UnityEngine;
[Serializable]
public class Lock : MonoBehaviour
{
    public virtual void Update ()
    {
        Vector3 position = this.transform.position;
        position.x = -0.07f;
        this.transform.position = position;
        position = this.transform.position;
        position.y = -6.71f;
        this.transform.position = position;
    }
    public virtual void Main ()
    {
    }
}
