/*
 * Toggle that recolours its Text label for disabled, on and off states, with hover and press
 * colours chosen by ColorTansition. Interactability is polled in Update, and value changes arrive
 * through onValueChanged. Pointer exit and release repaint the on/off colour through ChangeColor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/TextToggle")]
public class TextToggle : Toggle
{
    public Text Text;
    /// <summary>
    /// Higlight enables the hover colour, Pressed enables the press colour, and All enables both.
    /// Without Pressed or All, release paints HighlightedColor.
    /// </summary>
    public TextColorTansition ColorTansition;
    public Color NormalColor = Color.black;
    public Color ActiveColor = Color.black;
    public Color HighlightedColor = Color.black;
    public Color DisabledColor = Color.black;
    public Color PressedColor = Color.black;

    private bool isInteractable;
    protected override void Awake()
    {
        base.Awake();
        // isInteractable is still false here, so this paints DisabledColor; Update applies the
        // on/off colour once the toggle is interactable.
        OnInteractableChanged();
        onValueChanged.AddListener(ChangeColor);
    }
    private void OnInteractableChanged()
    {
        if (Text == null) return;
        if (!isInteractable) Text.color = DisabledColor;
        else Text.color = isOn ? ActiveColor : NormalColor;
    }
    private void Update()
    {
        var newIsInteractable = IsInteractable();
        if (isInteractable == newIsInteractable) return;
        isInteractable = newIsInteractable;
        OnInteractableChanged();
    }

    private void ChangeColor(bool value)
    {
        // Ignored while not interactable, so a value change then keeps DisabledColor;
        // OnInteractableChanged applies the right on/off colour once the toggle becomes
        // interactable again.
        if (!isInteractable) return;
        if (Text != null) Text.color = value ? ActiveColor : NormalColor;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (!isInteractable) return;
        if (ColorTansition != TextColorTansition.Higlight && ColorTansition != TextColorTansition.All) return;
        if (Text != null) Text.color = HighlightedColor;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        // Exit itself has no interactable check; ChangeColor applies it.
        ChangeColor(isOn);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (!isInteractable) return;
        if (ColorTansition != TextColorTansition.Pressed && ColorTansition != TextColorTansition.All) return;
        if (Text != null) Text.color = PressedColor;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (!isInteractable) return;
        // Toggle flips its value on click, which follows pointer up. When the click completes,
        // ChangeColor then paints the new on/off colour over whatever this sets.
        if (ColorTansition == TextColorTansition.All || ColorTansition == TextColorTansition.Pressed) ChangeColor(isOn);
        else if (Text != null) Text.color = HighlightedColor;
    }
}
