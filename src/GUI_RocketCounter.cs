using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Отображение количества ракет
/// </summary>
public class GUI_RocketCounter : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Текст
    /// </summary>
    private Text text;

    /// <summary>
    /// Объект игрока
    /// </summary>
    private PlayerComponent player;

    #endregion

    #region Methods

    #region Overrides

    // Use this for initialization
    protected virtual void Start()
    {
        this.player = FindObjectOfType<PlayerComponent>();
        this.text = this.GetComponent<Text>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Refreshed every frame rather than on change.
        this.text.text = this.player.RocketsCount.ToString();
    }

    #endregion

    #endregion
}
