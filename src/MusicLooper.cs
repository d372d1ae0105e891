/*
 * Keeps a single music object across scene loads. When more than one Music-tagged object exists,
 * this one is destroyed at frame end.
 */
using System;
using UnityEngine;
[Serializable]
public class MusicLooper : MonoBehaviour
{
    public virtual void Awake ()
    {
        if (GameObject.FindGameObjectsWithTag("Music").Length > 1)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        UnityEngine.Object.DontDestroyOnLoad(this.transform.gameObject);
    }
    public virtual void Main ()
    {
    }
}
