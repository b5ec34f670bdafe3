using System.Collections.Generic;
using UnityEngine;
using Altevel.Data;

/// <summary>
/// Randomize environment
/// </summary>
public class EnvironmentRandomizer : MonoBehaviour
{
    /// <summary>
    /// Source objects
    /// </summary>
    public List<GameObject> SourceObjects;

    /// <summary>
    /// Current objects
    /// </summary>
    public List<GameObject> CurrentObjects = new List<GameObject>();

    /// <summary>
    /// Zone
    /// </summary>
    public RangeF HorizontalZone = new RangeF(0f, 1f);

    /// <summary>
    /// Zone
    /// </summary>
    public RangeF VerticalZone = new RangeF(0f, 1f);

    /// <summary>
    /// Density
    /// </summary>
    public RangeI Density = new RangeI(0, 5);

    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
    {
        // Search child gameobjects with spriterenderer
        SpriteRenderer[] rends = GetComponentsInChildren<SpriteRenderer>(true);
        // SourceObjects is rebuilt from the child SpriteRenderers, including inactive ones, so any
        // list set in the inspector is replaced.
        SourceObjects.Clear();
        foreach(SpriteRenderer sr in rends)
        {
            SourceObjects.Add(sr.gameObject);
        }

        foreach(GameObject so in SourceObjects)
        {
            // Each source is pooled up to Density.Max copies, enough for the case where every slot
            // picks the same source.
            ObjectPool.CreatePool(so, Density.Max);
        }
    }

    /// <summary>
    /// On enable
    /// </summary>
    protected virtual void OnEnable()
    {
        // Runs on every enable, so a pooled or reactivated randomizer always shows a new layout.
        Regenerate();
    }

    /// <summary>
    /// Draw debug gizmos
    /// </summary>
    protected virtual void OnDrawGizmosSelected()
    {
        Vector3 pos = transform.position;
        Vector2[] crns = Altevel.Globals.GetCorners(pos, HorizontalZone.Min, HorizontalZone.Max, VerticalZone.Min, VerticalZone.Max);
        Altevel.Globals.DrawCorners(crns, Color.green);
    }

    /// <summary>
    /// Regenerate objects
    /// </summary>
    public void Regenerate()
    {
        // Return
        foreach (GameObject go in CurrentObjects)
        {
            // Previous objects go back to the pool before new ones are taken, so the pool is not
            // drained across regenerations.
            go.ReturnToPool();
        }

        CurrentObjects.Clear();

        // The int Random.Range excludes its upper bound, so the +1 makes Density.Max reachable.
        // For example, 0..5 gives between 0 and 5 objects.
        int len = Random.Range(Density.Min, Density.Max + 1);

        for (int i=0; i<len; ++i)
        {
            // Calc element
            int idx = Random.Range(0, SourceObjects.Count);
            GameObject src = SourceObjects[idx];

            // Create element
            GameObject nobj = ObjectPool.GetObject(src);

            // Match environment transforms
            Transform ntr = nobj.transform;
            ntr.parent = transform;
            // Pooled objects keep a stale transform, so it is reset after parenting and before the
            // random local position is applied.
            ntr.ResetTransforms();
            ntr.localPosition = GetRandomObjectPosition();

            // Subclasses can adjust placement before the sorting order is computed from the final
            // y.
            OnObjectPlacing(nobj);

            SpriteRenderer sr = nobj.GetComponent<SpriteRenderer>();
            sr.sortingOrder = Altevel.Globals.GetSortingOrder(ntr.position.y);
            CurrentObjects.Add(nobj);
        }
    }

    /// <summary>
    /// Occurs on placing external object.
    /// </summary>
    protected virtual void OnObjectPlacing(GameObject obj)
    {
    }

    /// <summary>
    /// Gets random position
    /// </summary>
    /// <returns></returns>
    private Vector3 GetRandomObjectPosition()
    {
        float dx = Random.Range(HorizontalZone.Min, HorizontalZone.Max);
        float dy = Random.Range(VerticalZone.Min, VerticalZone.Max);
        return new Vector3(dx, dy, 0);
    }
}
