/*
 * Spins the object about the z axis at 5 degrees per second.
 */
using System;
using UnityEngine;
[Serializable]
public class Rotate : MonoBehaviour
{
    public virtual void Update ()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * 5);
    }
    public virtual void Main ()
    {
    }
}
