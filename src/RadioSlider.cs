/*
 * Animates a filled NGUI sprite as a radial fill or countdown, optionally moving a thumb with it,
 * and raises endCall when a run ends. doAnimation drives the fill through an added Action
 * component, while stopAnimation and resetValue put the sprite back to its full or empty start.
 */
using UnityEngine;

public class RadioSlider : MonoBehaviour
{
	[Header ("reference")]
	public UISprite forground;
	public ThumbFollow thumb;
	public bool invert;

	[Header ("slider parameter")]
	public UIBasicSprite.FillDirection dir = UIBasicSprite.FillDirection.Radial360;
	public float duration = 1.0f;
	public bool fullState = true;
	public bool autoHide = true;

	public event ED_Void endCall;

	//追加使用thumb
	public bool useThumb = true;

	private void Start ()
	{
		GameUtils.ASSERT (forground != null, "forground null");
		GameUtils.ASSERT (thumb != null, "thumb null", true);
		if (thumb) {
			thumb.gameObject.SetActive (false);
		}
		if (useThumb) {
			forground.gameObject.SetActive(false);
		}
		// Passing true skips Action.stopAllAction on this first reset.
		resetValue (true);
	}

	private bool doAni = false;

	private void resetValue (bool start)
	{
		doAni = false;
		if (forground.type != UIBasicSprite.Type.Filled) {
			forground.type = UIBasicSprite.Type.Filled;
		}
		forground.fillAmount = fullState ? 1 : 0;
		if (!start) {
			Action.stopAllAction (gameObject);
		}
		if (thumb && useThumb) {
			thumb.ResetPoition ();
		} 
	}

	public void doAnimation ()
	{
		// doAni blocks a second run until the current one ends or stopAnimation resets it.
		if (doAni) {
			Debug.LogWarning ("In Animation");
			return;
		}
		forground.gameObject.SetActive(true);
		if (thumb && useThumb) {
			thumb.gameObject.SetActive (true);
		}
		
		doAni = true;
		forground.invert = invert;
		forground.fillDirection = dir;
		forground.fillAmount = fullState ? 1 : 0;
		var action = gameObject.AddComponent<Action> ();
		action.Run = true;
		action.duration = duration;
		action.step += delegate(float time) {
			// With fullState the fill counts down: step time 0.25 gives fillAmount 0.75.
			var val = fullState ? 1 - time : time;
			forground.fillAmount = val;
			if (thumb && useThumb) {			
				thumb.ChangeValueRadio (val, invert);
			}				
		};
		action.overCall += delegate() {
			doAni = false;
			// autoHide hides only the foreground and turns off the thumb's particles; the thumb
			// object stays active.
			if (autoHide) {
				forground.gameObject.SetActive (false);
				if (thumb && useThumb) {
					thumb.SetParticleState (false);
				}
			}
			if (endCall != null) {
				endCall();
			}
		};
	}

	public void stopAnimation ()
	{
		resetValue (false);
		forground.gameObject.SetActive (false);
		if (thumb && useThumb) {
			thumb.gameObject.SetActive (false);
		}
	}
}
