/*
 * Copies the saved control-visibility setting to the animator's IsVisible flag on Awake.
 * SetVisibleState then updates the setting and the flag together.
 */
using UnityEngine;

public class GUI_Controllers : MonoBehaviour
{
    public Animator ControlAC;

    protected virtual void Awake()
    {
        this.ControlAC.SetBool("IsVisible", Singleton.Singleton<UserSettings>.Instance.IsControlVisible);
    }

    #region Methods

    /// <summary>
    /// Set visible.
    /// </summary>
    public void SetVisibleState(bool isVisible)
    {
        Singleton.Singleton<UserSettings>.Instance.IsControlVisible = isVisible;
        this.ControlAC.SetBool("IsVisible", isVisible);
    }
    #endregion
}
