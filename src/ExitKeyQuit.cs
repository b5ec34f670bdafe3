using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Закрытие
/// </summary>
public class ExitKeyQuit : MonoBehaviour
{
    /// <summary>
    /// Popups opened through WindowShow are stacked so the back key closes the most recent first.
    /// </summary>
    public bool IsNeedConfirm;
    public GameObject ConfirmWindow;
    public Stack<GameObject> ShowedPopups = new Stack<GameObject>();

    /// <summary>
    /// Показать окно
    /// </summary>
    public void WindowShow(GameObject obj)
    {
        obj.SetActive(true);
        ShowedPopups.Push(obj);
    }

    /// <summary>
    /// Скрыть окно
    /// </summary>
    public void WindowHide()
    {
        if (ShowedPopups.Count > 0)
        {
            GameObject obj = this.ShowedPopups.Pop();
            obj.SetActive(false);
        }
        else
        {
            // Logged when hides outnumber shows, meaning a WindowShow call is missing for a hide.
            Debug.LogWarning("ALTEVEL: Check pair function call of WindowShow!!!");
        }
    }

    /// <summary>
    /// Скрыть окно с задержкой
    /// </summary>
    public void WindowHideDelay(float delay)
    {
        this.StartCoroutine(this.WindowHideDelayCoroutine(delay));
    }

    private IEnumerator WindowHideDelayCoroutine(float delay)
    {
        // Waits in real time, so the delay still elapses if the game is paused through timeScale.
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(delay));
        this.WindowHide();
    }

    /// <summary>
    /// Выход
    /// </summary>
    private void OnEscapeButtonPressed()
    {
        // The back key closes the top popup if one is open. Otherwise it quits, or asks first when
        // IsNeedConfirm is set.
        if (this.ShowedPopups.Count > 0)
        {
            this.HideLastPoppedWindow();
        }
        else
        {
            this.TryCloseApp();
        }
    }

    /// <summary>
    /// Скрыть последнее показанное окно
    /// </summary>
    private void HideLastPoppedWindow()
    {
        GameObject obj = this.ShowedPopups.Pop();
        obj.SetActive(false);
    }

    /// <summary>
    /// Попытка закрыть приложение
    /// </summary>
    private void TryCloseApp()
    {
        if (this.IsNeedConfirm)
        {
            this.ShowConfirmWindow();
        }
        else
        {
            this.Quit();
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Выходим из приложения при нажатии кнопки 'Назад'
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.OnEscapeButtonPressed();
        }
    }

    /// <summary>
    /// Показать окно подтверждения
    /// </summary>
    private void ShowConfirmWindow()
    {
        // A second back press while the confirmation window is open closes the top popup rather
        // than quitting.
        if (this.ConfirmWindow.activeSelf)
        {
            this.WindowHide();
        }
        else
        {
            this.WindowShow(ConfirmWindow);
        }
    }

    /// <summary>
    /// Выйти из приложения
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }
}
