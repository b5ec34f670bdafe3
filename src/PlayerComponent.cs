/*
 * Player car that changes lines on up and down swipes, fires rockets on space or a right swipe,
 * and crashes on touching an obstacle. Update handles shooting first. Move then eases the local y
 * toward the target line, applies any swipe, and adds the environment speed to TravelDistance.
 * Explode runs once: it stops movement and distance counting, schedules the crash sprite and
 * raises Destroyed, which PlayManager uses to save the best distance.
 */
using UnityEngine;
using Altevel;
using Altevel.Data;

public class PlayerComponent : MonoBehaviour
{
    #region serialized fields declaration
    public float MoveSpeed = 5;
    public float DestroyAnimationDelay = 0.2f;
    #endregion
    #region fields declaration
    private Animator playerAC;
    private BoxCollider2D playerCollider;
    private SpriteRenderer playerRenderer;

    public float TravelDistance;
    public int RocketsCount = 0;
    /// <summary>
    /// Current line index; Start places the player on it, and MoveUp and MoveDown keep it within
    /// RoadManager.Lines.
    /// </summary>
    public int Line = 0;
    private float targetPosition;
    #endregion
    #region properties declaration
    private Animator PlayerAC
    {
        get { return MonoExt.GetComponent(this, ref playerAC); }
    }

    private BoxCollider2D PlayerCollider
    {
        get { return MonoExt.GetComponent(this, ref playerCollider); }
    }

    private SpriteRenderer PlayerRenderer
    {
        get { return MonoExt.GetComponent(this, ref playerRenderer); }
    }

    public bool IsDestroyed { get; private set; }
    public float PositionY
    {
        get { return transform.localPosition.y; }
        set
        {
            Vector3 pos = transform.localPosition;
            pos.y = value;
            transform.localPosition = pos;
        }
    }
    #endregion
    #region events declaration
    public event TypedEventHandler<PlayerComponent> Destroyed;
    protected virtual void OnDestroyed()
    {
        var handler = Destroyed;
        if (handler != null) handler(this);
    }
    #endregion
    #region unity specific methods declaration
    protected virtual void Start()
    {
        // Snapping to the line here means the first Move has no gap to ease across.
        float yPos = RoadManager.Instance.GetLineY(Line);
        PositionY = yPos;
        targetPosition = yPos;
        TravelDistance = 0;
    }
    protected virtual void OnEnable()
    {
        PlayerAC.SetBool("IsCrashed", false);
        PlayerCollider.isTrigger = true;
    }
    protected virtual void Update()
    {
        // The swipe was set in the previous frame's LateUpdate, so a right swipe fires one frame
        // after the finger lifts.
        if (Input.GetKeyDown(KeyCode.Space) || Swipe.Instance.CurrentSwipe == TypeOfSwipe.Right) Shoot();

        Move();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer != Globals.ObstaclesLayerID) return;
        // Smoke plays on every obstacle contact, even after the player is destroyed, because only
        // Explode has a guard.
        EffectManager.Instance.GetSmoke(transform, collision.transform);
        Explode();
    }
    #endregion
    #region methods declaration
    public void EnableDestoyedGraphics()
    {
        PlayerAC.SetBool("IsCrashed", true);
    }
    public void Explode()
    {
        if (IsDestroyed) return;
        IsDestroyed = true;

        Invoke("EnableDestoyedGraphics", DestroyAnimationDelay);

        OnDestroyed();
    }
    public void Shoot()
    {
        // Rockets are spent one at a time, and only while the player is intact.
        if (RocketsCount < 1 || IsDestroyed) return;
        RocketsCount -= 1;
        var rocket = EffectManager.Instance.GetRocket();
        rocket.transform.position = transform.position;
    }
    public void MoveUp()
    {
        // The guard keeps Line from going above Lines.Max.
        if (Line >= RoadManager.Instance.Lines.Max) return;

        Line += 1;
        targetPosition = RoadManager.Instance.GetLineY(Line);
    }
    public void MoveDown()
    {
        if (Line <= RoadManager.Instance.Lines.Min) return;

        Line -= 1;
        targetPosition = RoadManager.Instance.GetLineY(Line);
    }
    void Move()
    {
        if (IsDestroyed) return;

        // Lerp with MoveSpeed × deltaTime closes a fixed fraction of the gap per frame, e.g. 5 ×
        // 0.016 = 0.08 at 60 fps, until the gap is under 0.01 and the position snaps.
        float difference = Mathf.Abs(targetPosition - PositionY);
        if (difference > 0.01f)
        {
            PositionY = Mathf.Lerp(PositionY, targetPosition, MoveSpeed * Time.deltaTime);
            // The sorting order is recomputed from the new y only while the player is moving.
            PlayerRenderer.sortingOrder = Globals.GetSortingOrder(PositionY);
        }
        else
        {
            PositionY = targetPosition;
        }
        var swipe = Swipe.Instance.CurrentSwipe;
        // A line change takes effect in the next frame's easing, because the target is updated
        // after this frame's step.
        if (swipe == TypeOfSwipe.Up) MoveUp();
        else if (swipe == TypeOfSwipe.Down) MoveDown();

        TravelDistance += EnvironmentManager.Instance.Speed * Time.deltaTime;
    }
    #endregion
}
