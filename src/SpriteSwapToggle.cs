/*
 * A Toggle that switches its Image sprite and sprite state between the On and Off variants to
 * match isOn, once in Awake and again on each value change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[AddComponentMenu("UI/SpriteSwapToggle")]
public class SpriteSwapToggle : Toggle
{
	[HideInInspector]
	public Sprite OnSprite;
	[HideInInspector]
	public SpriteState OnSpriteState;
	[HideInInspector]
	public Sprite OffSprite;
	[HideInInspector]
	public SpriteState OffSpriteState;

	protected override void Awake()
	{
		base.Awake ();

		// targetGraphic must be an Image, or the cast on the next line yields null.
		this.onValueChanged.AddListener (OnToggleValueChanged);
		(this.targetGraphic as Image).sprite = this.isOn ? this.OnSprite : this.OffSprite;
		this.spriteState = this.isOn ? this.OnSpriteState : this.OffSpriteState;

	}

	void OnToggleValueChanged(bool x)
	{
		(this.targetGraphic as Image).sprite = this.isOn ? this.OnSprite : this.OffSprite;
		this.spriteState = this.isOn ? this.OnSpriteState : this.OffSpriteState;
	}
}
