/*
 * Sets Globals.GameOver to 1 when a Floor-tagged collider enters this trigger, which ends the
 * game.
 */
using System;
using UnityEngine;
[Serializable]
public class TestGameOver : MonoBehaviour
{
    public virtual void OnTriggerEnter2D (Collider2D thing)
    {
        if (thing.tag == "Floor")
        {
            Globals.GameOver = 1;
        }
    }
    public virtual void Main ()
    {
    }
}
