/*
 * Configures a 2D object from inspector flags: constant movement, mouse or touch dragging,
 * self-destruction, destroying other tagged objects, and spawning a Resources prefab. Dragging
 * takes two steps: OnMouseDown stores the offset from the cursor's world point, and OnMouseDrag
 * adds it back each frame. The destroy paths draw on one sequence of steps: sound, score, shared
 * count, scene change, SpawningOnDestroy, then Destroy. They share Globals.Score and
 * Globals.CountDestroyed with every other instance. Update ends dragging for this object once
 * Globals.CanDrag reads 0.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class DraggableObject : MonoBehaviour
{
    /// <summary>
    /// Stays 0 while the object may be dragged, and every drag branch checks it. Update sets it to
    /// 1 when Globals.CanDrag reaches 0.
    /// </summary>
    public int DragMe;
    [Header("****   Always Move Setting   ****")]
    public bool AlwaysMoveUp;
    public bool AlwaysMoveDown;
    public bool AlwaysMoveRight;
    public bool AlwaysMoveLeft;
    /// <summary>
    /// This is in world units per second for each enabled direction. At 2 and 60 frames per second,
    /// each flag moves the object about 0.033 units per frame.
    /// </summary>
    public float MovementSpeed;
    [Header("Note: Add a 2D Collider to the Object")]
    [Header("****   Touch Drag Settings   ****")]
    public bool DragWithFinger;
    /// <summary>
    /// If both Only flags are set, none of the three drag branches matches and the object cannot be
    /// dragged.
    /// </summary>
    public bool OnlyDragUpAndDown;
    public bool OnlyDragLeftAndRight;
    private Vector3 screenPoint;
    /// <summary>
    /// Holds the world-space gap between the object and the cursor at press time. Adding it back
    /// during the drag keeps the grab point, so the centre doesn't snap to the cursor.
    /// </summary>
    private Vector3 offset;
    private Vector3 curScreenPoint;
    private Vector3 curPosition;
    [Header("****   Self Destroy Settings   ****")]
    [Header("Note: Add a Rigid Body 2D")]
    public bool DestroyOnTouch;
    public bool DestroyOnCollide;
    public bool DestroyOnCollideWithTag;
    /// <summary>
    /// Each entry is compared to the other collider's tag, so a tag listed twice runs the destroy
    /// steps twice for one contact.
    /// </summary>
    public string[] TriggerTagThatDestroysIt;
    public bool ScorePointsWhenDestroyed;
    public int PointsScoredWhenDestroyed;
    /// <summary>
    /// Every destroy path except the count check in Update adds one to Globals.CountDestroyed when
    /// this is set.
    /// </summary>
    public bool CountAsDestroyedObject;
    public bool DestroyIfCountReachesBelowNumber;
    /// <summary>
    /// Update compares this with Globals.CountDestroyed for equality, so a value of 5 fires on the
    /// frame the shared count is exactly 5.
    /// </summary>
    public int DestroyWhenCountReaches;
    public bool ResetCountWhenDestroyed;
    /// <summary>
    /// Start zeroes Globals.CountDestroyed, so each object with this flag restarts the shared count
    /// when it starts.
    /// </summary>
    public bool ResetCountOnStart;
    [Header("****   Timed Destroy   ****")]
    public bool TimedDestroy;
    /// <summary>
    /// KillIt passes this to WaitForSeconds, so the delay follows scaled game time.
    /// </summary>
    public int SecondsTillDestroy;
    [Header("Note: Add a Rigid Body 2D")]
    [Header("****   Destroy Other Objects Settings   ****")]
    public bool DestoryObjectWithTag;
    public string[] TriggerTagOfObjectToDestroy;
    public bool DestroyingGivesPoints;
    public int PointsScoredWhenDestroying;
    [Header("****   When to Change Scene   ****")]
    public bool IfDestroyedChangeScene;
    public bool ChangeSceneIfDestroyOthers;
    public string ChangeSceneName;
    [Header("note: Save Pre-made object into Resource/Sprites folder")]
    [Header("****   Spawn Object On Destroy   ****")]
    public bool SpawnOnDestroy;
    public bool SpawnAtSelfPosition;
    /// <summary>
    /// SpawningOnDestroy loads "Sprites/" plus this name through Resources.
    /// </summary>
    public string NameOfObjectToSpawn;
    public bool SpawnInPosition;
    /// <summary>
    /// Assigning this Vector2 to a Vector3 position gives the spawned object z = 0.
    /// </summary>
    public Vector2 PositionToSpawnIn;
    public bool SpawnAtAnotherObjectsPositions;
    /// <summary>
    /// GameObject.Find searches active objects for this name at spawn time.
    /// </summary>
    public string SpawnAtPosOfObjectNamed;
    [Header("****   Play Sounds   ****")]
    public AudioClip SoundClip;
    public bool PlaySoundOnAction;
    public DraggableObject ()
    {
        // This is the default for a newly added component; a value serialized in the scene or
        // prefab replaces it.
        MovementSpeed = 1.0f;
    }
    public virtual void Start ()
    {
        bool k = true;
        if (ResetCountOnStart)
        {
            Globals.CountDestroyed = 0;
        }
        // KillIt runs as a coroutine so the wait doesn't block, and Start launches it only once.
        if (TimedDestroy == k)
        {
            StartCoroutine(KillIt());
        }
    }
    public virtual void Update ()
    {
        bool k = true;
        // WeightTest clears Globals.CanDrag when a weight leaves the Dragger trigger. This object
        // then freezes: DragMe blocks every drag branch, and the disabled collider stops mouse and
        // trigger callbacks. The DragMe test makes this run only once.
        if (Globals.CanDrag == 0 && DragMe == 0)
        {
            DragMe = 1;
            this.GetComponent<Collider2D>().enabled = false;
        }
        // For example, a value of 3 fires when the third counted object is destroyed. This object
        // doesn't add to the count itself. Resetting the count afterwards stops objects that
        // update later with the same threshold from firing on the same value.
        if (DestroyWhenCountReaches == Globals.CountDestroyed && DestroyIfCountReachesBelowNumber == k)
        {
            if (ScorePointsWhenDestroyed == k)
            {
                Globals.Score += PointsScoredWhenDestroyed;
            }
            if (IfDestroyedChangeScene == k)
            {
                Application.LoadLevel(ChangeSceneName);
            }
            SpawningOnDestroy();
            if (ResetCountWhenDestroyed == k)
            {
                Globals.CountDestroyed = 0;
            }
            // Destroy takes effect at the end of the frame, so the movement below still runs this
            // frame.
            UnityEngine.Object.Destroy(this.gameObject);
        }
        // Translate works in local space by default, so these directions turn with the object's
        // rotation. Time.deltaTime keeps the speed independent of frame rate.
        if (AlwaysMoveUp == k)
        {
            transform.Translate(Vector3.up * Time.deltaTime * MovementSpeed);
        }
        if (AlwaysMoveDown == k)
        {
            transform.Translate(Vector3.down * Time.deltaTime * MovementSpeed);
        }
        if (AlwaysMoveRight == k)
        {
            transform.Translate(Vector3.right * Time.deltaTime * MovementSpeed);
        }
        if (AlwaysMoveLeft == k)
        {
            transform.Translate(Vector3.left * Time.deltaTime * MovementSpeed);
        }
    }
    public virtual void OnMouseDown ()
    {
        bool t = true;
        // The two Only flags pick at most one of these three branches: with neither set the drag
        // is free, and with one set it is limited to that axis.
        if (DragWithFinger == t && !OnlyDragLeftAndRight && !OnlyDragUpAndDown && DragMe == 0)
        {
            if (PlaySoundOnAction == t)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The offset is the object's position minus the cursor's world point, using the
            // object's z as depth; OnMouseDrag adds it back.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z));
            // The cursor stays hidden during the drag until OnMouseUp shows it again.
            Cursor.visible = false;
        }
        if (DragWithFinger == t && OnlyDragLeftAndRight == t && !OnlyDragUpAndDown && DragMe == 0)
        {
            if (PlaySoundOnAction == t)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The y slot takes the object's own y instead of the cursor's, so only horizontal
            // cursor movement feeds the point.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, transform.position.y, transform.position.z));
            Cursor.visible = false;
        }
        if (DragWithFinger == t && !OnlyDragLeftAndRight && OnlyDragUpAndDown == t && DragMe == 0)
        {
            if (PlaySoundOnAction == t)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            // The x slot takes the object's own x instead of the cursor's, so only vertical cursor
            // movement feeds the point.
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(transform.position.x, Input.mousePosition.y, transform.position.z));
            Cursor.visible = false;
        }
        // This runs independently of dragging. If a drag branch also matched, the clip plays twice
        // and the object is destroyed on the press.
        if (DestroyOnTouch == t)
        {
            if (PlaySoundOnAction == t)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            if (ScorePointsWhenDestroyed == t)
            {
                Globals.Score += PointsScoredWhenDestroyed;
            }
            if (CountAsDestroyedObject == t)
            {
                Globals.CountDestroyed++;
            }
            if (IfDestroyedChangeScene == t)
            {
                Application.LoadLevel(ChangeSceneName);
            }
            SpawningOnDestroy();
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
    public virtual void OnMouseDrag ()
    {
        bool t = true;
        // These are the same flag tests as in OnMouseDown, so the branch that stored the offset is
        // the one that applies it. If DragMe becomes 1 mid-drag, movement stops.
        if (DragWithFinger == t && !OnlyDragLeftAndRight && !OnlyDragUpAndDown && DragMe == 0)
        {
            curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);
            // For example, a cursor world point of (2, 1) plus an offset of (0.5, -0.2) puts the
            // object at (2.5, 0.8).
            curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
        if (DragWithFinger == t && OnlyDragLeftAndRight == t && !OnlyDragUpAndDown && DragMe == 0)
        {
            curScreenPoint = new Vector3(Input.mousePosition.x, transform.position.y, transform.position.z);
            curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
        if (DragWithFinger == t && !OnlyDragLeftAndRight && OnlyDragUpAndDown == t && DragMe == 0)
        {
            curScreenPoint = new Vector3(transform.position.x, Input.mousePosition.y, transform.position.z);
            curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
    }
    public virtual void OnMouseUp ()
    {
        // This runs on every release, whichever branch hid the cursor.
        Cursor.visible = true;
    }
    public virtual void OnTriggerEnter2D (Collider2D thing)
    {
        bool s = true;
        // The three blocks are independent, and all of them may run for one contact. Destroy is
        // deferred to the end of the frame, so later blocks still execute after this object is
        // marked.
        if (DestroyOnCollide == s)
        {
            if (PlaySoundOnAction == s)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            if (CountAsDestroyedObject == s)
            {
                Globals.CountDestroyed++;
            }
            if (ScorePointsWhenDestroyed == s)
            {
                Globals.Score += PointsScoredWhenDestroyed;
            }
            if (IfDestroyedChangeScene == s)
            {
                Application.LoadLevel(ChangeSceneName);
            }
            SpawningOnDestroy();
            UnityEngine.Object.Destroy(this.gameObject);
        }
        if (DestroyOnCollideWithTag == s)
        {
            // The clip plays on any trigger entry while this flag is set, before the tag is
            // matched.
            if (PlaySoundOnAction == s)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            foreach (string tagThatDestroysIt in TriggerTagThatDestroysIt)
            {
                if (thing.tag == tagThatDestroysIt)
                {
                    if (ScorePointsWhenDestroyed == s)
                    {
                        Globals.Score += PointsScoredWhenDestroyed;
                    }
                    if (CountAsDestroyedObject == s)
                    {
                        Globals.CountDestroyed++;
                    }
                    if (IfDestroyedChangeScene == s)
                    {
                        Application.LoadLevel(ChangeSceneName);
                    }
                    SpawningOnDestroy();
                    UnityEngine.Object.Destroy(this.gameObject);
                }
            }
        }
        // This block destroys the other collider's object rather than this one, with its own
        // points and scene flags.
        if (DestoryObjectWithTag == s)
        {
            if (PlaySoundOnAction == s)
            {
                AudioSource.PlayClipAtPoint(SoundClip, transform.position);
            }
            foreach (string tagOfObjectToDestroy in TriggerTagOfObjectToDestroy)
            {
                if (thing.tag == tagOfObjectToDestroy)
                {
                    if (DestroyingGivesPoints == s)
                    {
                        Globals.Score += PointsScoredWhenDestroying;
                    }
                    if (CountAsDestroyedObject == s)
                    {
                        Globals.CountDestroyed++;
                    }
                    if (ChangeSceneIfDestroyOthers == s)
                    {
                        Application.LoadLevel(ChangeSceneName);
                    }
                    // This uses this object's spawn settings, so SpawnAtSelfPosition places the
                    // new object here, not at the destroyed one.
                    SpawningOnDestroy();
                    UnityEngine.Object.Destroy(thing.gameObject);
                }
            }
        }
    }
    public virtual IEnumerator KillIt ()
    {
        bool k = true;
        // After the delay it resumes; unlike the other paths, it neither scores nor changes scene.
        yield return new WaitForSeconds(SecondsTillDestroy);
        if (PlaySoundOnAction == k)
        {
            AudioSource.PlayClipAtPoint(SoundClip, transform.position);
        }
        if (CountAsDestroyedObject == k)
        {
            Globals.CountDestroyed++;
        }
        SpawningOnDestroy();
        UnityEngine.Object.Destroy(this.gameObject);
    }
    public virtual void SpawningOnDestroy ()
    {
        bool t = true;
        // The branches need SpawnOnDestroy plus at most one position flag, so setting two position
        // flags spawns nothing.
        if (SpawnOnDestroy == t && !SpawnInPosition && !SpawnAtAnotherObjectsPositions && !SpawnAtSelfPosition)
        {
            // Instantiate with only the original keeps the prefab's saved position.
            Instantiate(Resources.Load("Sprites/" + NameOfObjectToSpawn, typeof(GameObject)));
        }
        if (SpawnOnDestroy == t && SpawnInPosition == t && !SpawnAtAnotherObjectsPositions && !SpawnAtSelfPosition)
        {
            GameObject spawned = (GameObject)Instantiate(Resources.Load("Sprites/" + NameOfObjectToSpawn, typeof(GameObject)));
            spawned.transform.position = PositionToSpawnIn;
        }
        if (SpawnOnDestroy == t && !SpawnInPosition && SpawnAtAnotherObjectsPositions == t && !SpawnAtSelfPosition)
        {
            GameObject spawned = (GameObject)Instantiate(Resources.Load("Sprites/" + NameOfObjectToSpawn, typeof(GameObject)));
            // If no active object has that name, Find returns null and reading its transform
            // throws.
            spawned.transform.position = GameObject.Find(SpawnAtPosOfObjectNamed).transform.position;
        }
        if (SpawnOnDestroy == t && !SpawnInPosition && !SpawnAtAnotherObjectsPositions && SpawnAtSelfPosition == t)
        {
            Instantiate(Resources.Load("Sprites/" + NameOfObjectToSpawn, typeof(GameObject)), gameObject.transform.position, Quaternion.identity);
        }
    }
    public virtual void Main ()
    {
    }
}
