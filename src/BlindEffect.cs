/*
 * Shows and fades a blinding overlay in response to dispatcher events. Start subscribes three
 * handlers and OnDestroy removes them. "playerBlinded" activates the wall and text, then tweens
 * the wall's alpha from 0 to 1 over half a second. "playerBlindedEnd" tweens the alpha back to 0
 * over one second, and both objects are deactivated only when that fade completes. "blindEffect"
 * separately activates the projectors object.
 */
using UnityEngine;

public class BlindEffect : MonoBehaviour
{
    public UIPanelNG BlindWall;
    public GameObject Text;
    public GameObject Projectors;

    public BlindEffect()
    {
    }

    /// <summary>
    /// Toggles only activation of the wall and text; alpha is left to the tweens.
    /// </summary>
    public void Blind(bool show)
    {
        this.BlindWall.gameObject.SetActive(show);
        this.Text.SetActive(show);
    }

    private void Start()
    {
        this.AddEventHandlers();
    }

    private void OnDestroy()
    {
        this.RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("playerBlinded", new System.Action<System.EventArgs>(OnBeingBlinded));
        EventDispatcher.Instance.AddEventHandler("playerBlindedEnd", new System.Action<System.EventArgs>(OnBeingBlindedEnd));
        EventDispatcher.Instance.AddEventHandler("blindEffect", new System.Action<System.EventArgs>(OnPlayerBlind));
    }

    private void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("playerBlinded", new System.Action<System.EventArgs>(OnBeingBlinded));
        EventDispatcher.Instance.RemoveEventHandler("playerBlindedEnd", new System.Action<System.EventArgs>(OnBeingBlindedEnd));
        EventDispatcher.Instance.RemoveEventHandler("blindEffect", new System.Action<System.EventArgs>(OnPlayerBlind));
    }

    private void OnBeingBlinded(System.EventArgs args)
    {
        this.Blind(true);
        // iTween calls OnAnimationUpdate by name each frame with the interpolated value, then
        // calls OnShowComplete when done.
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 0.0f,
                        "to", 1.0f,
                        "time", 0.5f,
                        "onupdate", "OnAnimationUpdate",
                        "oncomplete", "OnShowComplete"));
    }

	private void OnBeingBlindedEnd(System.EventArgs args)
	{
		// The wall stays active and visible while this fade runs; deactivation waits for
		// OnHideComplete.
		iTween.ValueTo(gameObject,
			iTween.Hash("from", 1.0f,
						"to", 0.0f,
						"time", 1.0f,
						"onupdate", "OnAnimationUpdate",
						"oncomplete", "OnHideComplete"));
	}

    /// <summary>
    /// Halfway through the show tween this receives about 0.5; halfway through the hide tween it
    /// also receives about 0.5, falling toward 0.
    /// </summary>
    private void OnAnimationUpdate(float value)
    {
        BlindWall.alpha = value;
    }

    private void OnShowComplete()
    {
    }

    private void OnHideComplete()
    {
        Blind(false);
    }

    private void OnPlayerBlind(System.EventArgs args)
    {
        Projectors.SetActive(true);
    }
}
