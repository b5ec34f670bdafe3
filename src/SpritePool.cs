/*
 * In Awake, pre-creates hidden, inactive hit and miss markers under PlacingFieldTransform, then
 * hands them out activated. When a stack runs out, a new copy of the prefab is made on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpritePool : MonoBehaviour
{
    public Transform PlacingFieldTransform;
    public GameObject HitPrefab;
    public GameObject MissPrefab;

    private Stack<GameObject> hitPool;
    private Stack<GameObject> missPool;

    public int hitCount = 40; // Настройте размер пула по вашему сценарию
    public int missCount = 160;

    public void Awake()
    {
        hitPool = InitializePool(HitPrefab, hitCount);
        missPool = InitializePool(MissPrefab, missCount);
    }

    public Stack<GameObject> InitializePool(GameObject prefab, int count)
    {
        Stack<GameObject> pool = new Stack<GameObject>(count);
        for (int i = 0; i < count; i++)
        {
            GameObject instance = Instantiate(prefab);
            // HideInHierarchy keeps the pooled copies out of the editor's Hierarchy window.
            instance.hideFlags |= HideFlags.HideInHierarchy;
            instance.transform.SetParent(PlacingFieldTransform);
            instance.SetActive(false);
            // Scale is reset after SetParent, which by default keeps the world transform and so
            // may alter localScale.
            instance.transform.localScale = Vector3.one;
            pool.Push(instance);
        }
        return pool;
    }

    public GameObject GetHitInstance()
    {
        // A copy made here skips the parenting, hiding and scale reset done in InitializePool.
        GameObject instance = hitPool.Count > 0 ? hitPool.Pop() : Instantiate(HitPrefab);
        instance.SetActive(true);
        return instance;
    }

    public GameObject GetMissInstance()
    {
        GameObject instance = missPool.Count > 0 ? missPool.Pop() : Instantiate(MissPrefab);
        instance.SetActive(true);
        return instance;
    }
}
