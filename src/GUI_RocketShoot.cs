using UnityEngine;

/// <summary>
/// Кнопка выпуска ракеты
/// </summary>
public class GUI_RocketShoot : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// The gui.
    /// </summary>
    private Animator buttonAC;

    /// <summary>
    /// The player.
    /// </summary>
    private PlayerComponent player;

    #endregion

    #region Properties

    /// <summary>
    /// Animator.
    /// </summary>
    private Animator ButtonAC
    {
        get
        {
            // Fetches the Animator once and caches it through the ref field.
            return this.GetComponent(ref this.buttonAC);
        }
    }
    #endregion

    #region Methods

    #region Overrides

    // Use this for initialization
    protected virtual void Awake()
    {
        this.player = FindObjectOfType<PlayerComponent>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // The button animates visible only while at least one rocket is held.
        this.ButtonAC.SetBool("IsVisible", this.player.RocketsCount > 0);
    }

    #endregion

    #endregion
}
