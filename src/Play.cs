/*
 * A click resets the shared score, count, drag and game-over values, then loads the Game scene.
 */
using System;
using UnityEngine;
[Serializable]
public class Play : MonoBehaviour
{
    public virtual void OnMouseDown ()
    {
        Globals.Score = 0;
        Globals.CountDestroyed = 0;
        Globals.CanDrag = 1;
        Globals.GameOver = 0;
        Application.LoadLevel("Game");
    }
    public virtual void Main ()
    {
    }
}
