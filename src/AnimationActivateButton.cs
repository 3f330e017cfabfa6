/*
 * Makes a sprite and a label blink together by flipping both alpha values between 0.2 and 1.0
 * about every 0.3 seconds, but only while ShowAnimation is true.
 */
using UnityEngine;

public class AnimationActivateButton : MonoBehaviour {

    public GameObject AnimationSprite;
    public GameObject AnimationText;

    public bool ShowAnimation = true;

    float _time = 0.3f;
    public void Update()
    {
        if (ShowAnimation)
        {

            if (_time <= 0)
            {
                Color tempColor = AnimationSprite.GetComponent<UISprite>().color;
                // Only the sprite's alpha picks the next value. Exactly 0.2 goes to 1.0, and
                // anything else, such as a starting 1.0, goes to 0.2. The label simply follows.
                SetColotAlpha((tempColor.a == 0.2f) ? 1.0f : 0.2f);

                _time = 0.3f;
            }
            _time -= Time.deltaTime;
        }
    }

    public void SetColotAlpha(float alpha) {
        Color tempColor = AnimationSprite.GetComponent<UISprite>().color;
        AnimationSprite.GetComponent<UISprite>().color = new Color(tempColor.r, tempColor.g, tempColor.b, alpha);
        tempColor = AnimationText.GetComponent<UILabel>().color; 
        AnimationText.GetComponent<UILabel>().color = new Color(tempColor.r, tempColor.g, tempColor.b, alpha);
    }
}
