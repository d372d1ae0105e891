/// <summary>
/// Holds game-wide counters and flags as static integers, shared through the class rather than per
/// instance.
/// </summary>
[global::System.Serializable]
public class Globals : global::UnityEngine.MonoBehaviour
{
    public static int CanDrag;
    public static int CountDestroyed;
    public static int Score;
    public static int GameOver;
    public static int AdCounter;
    public Globals()
    {
    }
    /// <summary>
    /// Runs before the class is first used, so CanDrag starts at 1 while the other counters start
    /// at 0.
    /// </summary>
    static Globals() => CanDrag = 1;
    public virtual void Main()
    {
    }
}
