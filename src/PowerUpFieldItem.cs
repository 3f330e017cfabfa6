/*
 * Shows a power-up notice with an icon, a localized description and an optional blocked mark. Set
 * shows it at full opacity for three seconds, then Update fades the panel's alpha down over one
 * second. StartFade skips whatever display time is left.
 */
using UnityEngine;


public class PowerUpFieldItem : MonoBehaviour
{
    public UILabel Description;
    public UILabel Blocked;
    public UISprite Icon;
    private float _showingTime = 3.0f;
    private float _fadingTime = 1.0f;
    private float _started;
    private UIPanelNG _panel;

    private void Start() 
    {
        Blocked.text = BlockedText;
        _panel = this.GetComponent<UIPanelNG>() as UIPanelNG;
    }

    public float Alpha
    {
        get { return _panel.alpha; }
        set { _panel.alpha = value; }
    }

    public string BlockedText = "blocked";

    public void Set(string icon, string description, bool blocked) 
    {
        Icon.spriteName = icon;
        Icon.MakePixelPerfect();
        Description.text = StringLocalization.Instance.Get(description);
        Blocked.gameObject.SetActive(blocked);

        Alpha = 1;
        // Alpha is reset before the timer restarts, so a repeated Set shows the notice fully
        // again.
        _started = Time.time;
    }

    public void StartFade() 
    {
        if (_started + _showingTime < Time.time) 
        {
            return;
        }
        // Backdating the start by the showing time puts Update's next diff at the start of the
        // fade window. If the showing time has already passed, the running fade is left as it is.
        _started = Time.time - _showingTime;
    }

    // Update is called once per frame
    void Update()
    {
        float diff = Time.time - _started;
        if (diff > _showingTime + _fadingTime) 
        {
            return;
        }
        if (diff > _showingTime) 
        {
            // The fade is linear: at diff 3.5 the alpha is 1 - 0.5 / 1 = 0.5.
            Alpha = (1 - (diff - _showingTime)/_fadingTime);
        }
    }
}
