using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Интерфейс отображения дистанции
/// </summary>
public class GUI_Distance : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Объект игрока
    /// </summary>
    private PlayerComponent player;

    /// <summary>
    /// Значения
    /// </summary>
    public Text D0, D1, D2, D3, D4;

    /// <summary>
    /// Значения
    /// </summary>
    private int d0, d1, d2, d3, d4;

    /// <summary>
    /// Дистанция
    /// </summary>
    public float Distance;

    /// <summary>
    /// Record distance
    /// </summary>
    public bool IsRecordDistance;

    #endregion

    #region Methods

    #region Overrides

    /// <summary>
    /// Awake.
    /// </summary>
    protected virtual void Awake()
    {
        // The player is found in Awake so OnEnable and Update can read it.
        this.player = FindObjectOfType<PlayerComponent>();
    }

    /// <summary>
    /// On enable
    /// </summary>
    protected virtual void OnEnable()
    {
        // The best-distance display starts from the saved maximum. Update overwrites it only once
        // the current run goes further.
        if (this.IsRecordDistance)
        {
            this.Distance = Singleton.Singleton<UserSettings>.Instance.MaxDistance;
        }

        this.UpdateDistanceGui();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    protected virtual void Update()
    {
        // Если пройдено больше - то обновляем интерфейс
        if (this.IsRecordDistance && this.Distance > this.player.TravelDistance)
        {
            return;
        }

        this.Distance = this.player.TravelDistance;
        this.UpdateDistanceGui();
    }

    #endregion

    /// <summary>
    /// Обновляем интерфейс
    /// </summary>
    private void UpdateDistanceGui()
    {
        this.UpdateDistanceGui(this.Distance);
    }

    /// <summary>
    /// Обновляем интерфейс
    /// </summary>
    private void UpdateDistanceGui(float d)
    {
        // Splits the integer distance into five decimal digits. For example, 12345 gives
        // 5,4,3,2,1. Distances of 100000 or more wrap, showing only the last five digits.
        int dist = (int)d;

        int d0 = dist % 10;
        int d1 = (dist / 10) % 10;
        int d2 = (dist / 100) % 10;
        int d3 = (dist / 1000) % 10;
        int d4 = (dist / 10000) % 10;

        this.UpdateUiText(d0, ref this.d0, this.D0);
        this.UpdateUiText(d1, ref this.d1, this.D1);
        this.UpdateUiText(d2, ref this.d2, this.D2);
        this.UpdateUiText(d3, ref this.d3, this.D3);
        this.UpdateUiText(d4, ref this.d4, this.D4);
    }

    private void UpdateUiText(int current, ref int previous, Text ui)
    {
        // Text is written only when a digit changes, which avoids rebuilding UI text every frame.
        if (current == previous)
        {
            return;
        }
        previous = current;
        ui.text = current.ToString();
    }

    #endregion
}
