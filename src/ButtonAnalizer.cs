/*
 * At Start, hooks every Button, SpriteSwapToggle and TextToggle returned by
 * MonoExt.FindAllScriptsWithComponent so that a click or toggle reports an AppMetrica event. Only
 * components found at that moment are hooked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonAnalizer : MonoBehaviour
{
	void Start ()
	{
		List<Button> buttonsToCheck = MonoExt.FindAllScriptsWithComponent<Button> ();

		foreach (var p in buttonsToCheck)
		{
			GameObject go = p.gameObject;

			p.onClick.AddListener (delegate {
				// The event name joins the level, parent and object names with underscores, as in
				// Menu_Panel_Play, so every tracked object needs a parent.
				AppMetrica.Instance.ReportEvent (Application.loadedLevelName + "_" + go.transform.parent.name + "_" + go.name);
			});
		}

		List<SpriteSwapToggle> sstoglsToCheck = MonoExt.FindAllScriptsWithComponent<SpriteSwapToggle> ();
		foreach (var p in sstoglsToCheck) {
			GameObject go = p.gameObject;
			p.onValueChanged.AddListener (delegate(bool x) {
				// Toggles also append the new value, as in Menu_Panel_Sound_True.
				AppMetrica.Instance.ReportEvent (Application.loadedLevelName + "_" + go.transform.parent.name + "_" + go.name + "_" + x.ToString ());
			});
		}

		List<TextToggle> ttglsToCheck = MonoExt.FindAllScriptsWithComponent<TextToggle> ();
		foreach (var p in ttglsToCheck) {
			GameObject go = p.gameObject;
			p.onValueChanged.AddListener (delegate(bool x) {
				AppMetrica.Instance.ReportEvent (Application.loadedLevelName + "_" + go.transform.parent.name + "_" + go.name + "_" + x.ToString ());
			});
		}
	}
}
