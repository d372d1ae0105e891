[global::System.Serializable]
public partial class Globals : global::UnityEngine.MonoBehaviour
{
    public Globals()
    {
    }
    /// <summary>
    /// CanDrag starts at 1 before any instance or static access.
    /// </summary>
    static Globals() => CanDrag = 1;
    public virtual void Main()
    {
    }
}
