using Altevel;

using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// Рандомизатор элементов дороги
/// </summary>
public class RoadElementsRandomizer : EnvironmentRandomizer
{
    #region Fields

    /// <summary>
    /// The lane chosen for the most recent placed object only.
    /// </summary>
    public int Line;

    #endregion

    #region Methods

    #region Overrides

    /// <summary>
    /// Occurs on placing external object.
    /// </summary>
    protected override void OnObjectPlacing(GameObject obj)
    {
        // The int Random.Range excludes its max, so the +1 lets the top lane be picked too.
        this.Line = Random.Range(Singleton.Singleton<RoadManager>.Instance.Lines.Min, Singleton.Singleton<RoadManager>.Instance.Lines.Max + 1);
        var p = obj.transform.localPosition;
        // Only y is snapped to the lane. x keeps the random horizontal offset.
        p.y = Singleton.Singleton<RoadManager>.Instance.GetLineY(this.Line);
        obj.transform.localPosition = p;

        base.OnObjectPlacing(obj);
    }

    #endregion

    #endregion
}
