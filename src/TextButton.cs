/*
 * Button that recolours its Text label to follow interactability and pointer state. Update polls
 * IsInteractable and repaints the normal or disabled colour only when that state changes. Pointer
 * enter and up show the highlighted colour, and down shows the pressed colour. Pointer colours are
 * ignored while the button is not interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/TextButton")]
public class TextButton : Button
{
    public Text Text;
    public Color NormalColor = Color.black;
    public Color HighlightedColor = Color.black;
    public Color DisabledColor = Color.black;
    public Color PressedColor = Color.black;

    /// <summary>
    /// Starts false, so Awake paints DisabledColor until the first Update finds the button
    /// interactable and switches to NormalColor.
    /// </summary>
    private bool isInteractable;
    protected override void Awake()
    {
        base.Awake();
        OnInteractableChanged();
    }
    private void OnInteractableChanged()
    {
        if (Text == null) return;
        Text.color = isInteractable ? NormalColor : DisabledColor;
    }
    private void Update()
    {
        var newIsInteractable = IsInteractable();
        if (isInteractable == newIsInteractable) return;
        isInteractable = newIsInteractable;
        OnInteractableChanged();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (!isInteractable) return;
        if (Text != null) Text.color = HighlightedColor;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // Exit restores NormalColor, or DisabledColor while not interactable.
        OnInteractableChanged();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (!isInteractable) return;
        if (Text != null) Text.color = PressedColor;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (!isInteractable) return;
        // Release shows HighlightedColor rather than NormalColor; NormalColor comes back only on
        // pointer exit.
        if (Text != null) Text.color = HighlightedColor;
    }
}
