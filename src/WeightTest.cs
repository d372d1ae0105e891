/*
 * Tracks a weight against the Dragger area. Entering allows dragging; leaving sets Globals.CanDrag
 * to 0, which freezes draggable objects and makes GameManager spawn the next weight. Touching the
 * Floor ends the game.
 */
using System;
using UnityEngine;
[Serializable]
public class WeightTest : MonoBehaviour
{
    public virtual void OnTriggerEnter2D (Collider2D thing)
    {
        if (thing.tag == "Dragger")
        {
            Globals.CanDrag = 1;
        }
        if (thing.tag == "Floor")
        {
            Globals.GameOver = 1;
        }
    }
    public virtual void OnTriggerExit2D (Collider2D thing)
    {
        if (thing.tag == "Dragger")
        {
            Globals.CanDrag = 0;
        }
    }
    public virtual void Main ()
    {
    }
}
