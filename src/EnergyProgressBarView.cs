using System;
using System.Collections.Generic;
using Assets.Scripts.ServiceRoom.MessagePayload;
using UnityEngine;

/// <summary>
/// This class draws the energy progress bar.
/// </summary>
public class EnergyProgressBarView : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Blink time.
    /// </summary>
    public const float kBlinkTime = 0.3f;

    /// <summary>
    /// Max of energy.
    /// </summary>
    private const int _maxEnergy = 10;

    /// <summary>
    /// Timer to regenerate.
    /// </summary>
    public UILabel Text;

    /// <summary>
    /// Amount of energy available.
    /// </summary>
    public UILabel Counter;

    /// <summary>
    /// Icon to show the timer.
    /// </summary>
    public GameObject TimerIcon;

    /// <summary>
    /// Animation object.
    /// </summary>
    public GameObject AnimationObject;

    /// <summary>
    /// List of the progress bar.
    /// </summary>
    public List<GameObject> ProgressBar;

    /// <summary>
    /// Energy request.
    /// </summary>
    public RequestEnergy EnergyRequest;

    /// <summary>
    /// Save the color of the progress bar.
    /// </summary>
    private Color _color = new Color(38f / 255f, 184f / 255f, 1f);

    /// <summary>
    /// Save the position y of the energy to animation.
    /// </summary>
    private float positionYOld;

    /// <summary>
    /// Save the positions x and y of the progress bar.
    /// </summary>
    private List<Vector3> _positions = new List<Vector3>();

    /// <summary>
    /// Maximum of animations to effect.
    /// </summary>
    private int _countAnimation;

    /// <summary>
    /// Time that take an animation.
    /// </summary>
    private float _timeAnimation;

    /// <summary>
    /// Save if the effect animation occur.
    /// </summary>
    private bool _isAnimation;

    /// <summary>
    /// Save if the effect animation occur to label.
    /// </summary>
    private bool _isAnimationLabel;

    /// <summary>
    /// Progressive bar model.
    /// </summary>
    private UISliderNG _progressBar;

    /// <summary>
    /// Amount of energy.
    /// </summary>
    private int _energy;

    /// <summary>
    /// Regenerate time.
    /// </summary>
    private float _timeToRegenerate;

    /// <summary>
    /// Execute the first time.
    /// </summary>
    private void Start()
    {
        // The slider and the saved resting positions are read here once; SetEnergy relies on both,
        // so the energy events are only hooked up after this.
        _progressBar = GetComponent<UISliderNG>();
        AddEventHandlers();

        // Resting positions of every segment are stored so SetEnergy can snap them back after the
        // spend animation has moved one off the bar.
        for (int i = 0; i < ProgressBar.Count; i++)
        {
            Vector3 position = ProgressBar[i].transform.localPosition;
            _positions.Add(new Vector3(position.x, position.y, position.z));
        }
    }

    /// <summary>
    /// Add event handlers.
    /// </summary>
    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("topBarSetEnergyValue", SetEnergy);
        EventDispatcher.Instance.AddEventHandler("topBarRunAnimationEnergy", RunAnimation);
    }

    /// <summary>
    /// Remove event handlers.
    /// </summary>
    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("topBarSetEnergyValue", SetEnergy);
        EventDispatcher.Instance.RemoveEventHandler("topBarRunAnimationEnergy", RunAnimation);
    }

    /// <summary>
    /// Set the energy value.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void SetEnergy(EventArgs args)
    {
        SetEnergyValueEventArgs data = args as SetEnergyValueEventArgs;

        int value = data.Value;
        int seconds = data.Seconds;

        SetEnergy(value, seconds);
    }

    /// <summary>
    /// Run the animation.
    /// </summary>
    /// <param name="args">The event args.</param>
    private void RunAnimation(EventArgs args)
    {
        _energy = PlayerIONetwork.Instance.Player.Energy;
        _isAnimation = true;
    }

    /// <summary>
    /// Set the energy value.
    /// </summary>
    /// <param name="energy">The amount of energy.</param>
    /// <param name="seconds">The number of second to add to timer to promote the energy.</param>
    private void SetEnergy(int energy, int seconds)
    {
        // A negative seconds value keeps the running regeneration timer instead of resetting it.
        if (seconds >= 0)
        {
            _timeToRegenerate = seconds;
        }

        // The bar has only _maxEnergy segments; the counter label still shows the full value, so
        // 14 energy shows "14" with all 10 segments lit.
        int energyToShow = Math.Min(energy, _maxEnergy);

        Counter.text = string.Format("{0}", energy);
        // Above the cap no regeneration is pending, so the timer is hidden and cleared.
        if (energy > _maxEnergy)
        {
            TimerIcon.SetActive(false);
            Text.gameObject.SetActive(false);
            _timeToRegenerate = 0;
        }
        else
        {
            TimerIcon.SetActive(true);
            Text.gameObject.SetActive(true);
        }

        if (_timeToRegenerate > 0)
        {
            // Seconds become mm:ss, for example 125 seconds shows "02:05".
            Text.text = string.Format("{0}:{1}", DoubleDigit((int)_timeToRegenerate / 60), DoubleDigit((int)_timeToRegenerate % 60));
        }

        // At exactly the cap the timer is hidden but its value is kept.
        if (energy == _maxEnergy)
        {
            TimerIcon.SetActive(false);
            Text.gameObject.SetActive(false);
        }

        // While the blink is running, or its fade is still finishing, segment colors and positions
        // are left alone so the animation is not undone.
        if (_isAnimation || _countAnimation > 3)
        {
            return;
        }

        for (int i = 0; i < ProgressBar.Count; i++)
        {
            GameObject item = ProgressBar[i];
            item.GetComponent<UISprite>().color = _color;
            Vector3 position = item.transform.localPosition;
            item.transform.localPosition = _positions[i];
            item.SetActive(i < energyToShow);
        }

        // Slider value is the lit fraction, for example 7 segments gives 0.7.
        _progressBar.sliderValue = energyToShow / 10f;
    }

    /// <summary>
    /// Show the number to digits. Example: 09:05:12
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The number into string with duble digit.</returns>
    private string DoubleDigit(int value)
    {
        // Pads with a leading zero only below 10, the same number as _maxEnergy.
        string digit = value < _maxEnergy ? "0" : string.Empty;
        return digit + value.ToString();
    }

    /// <summary>
    /// Update game component.
    /// </summary>
    private void Update()
    {
        if (_isAnimationLabel)
        {
            Vector3 position = AnimationObject.transform.localPosition;
            UILabel positionLabel = AnimationObject.GetComponent<UILabel>();
            // Alpha falls as the label moves down from its start height; it reaches 0 when it is
            // 32 units below zero.
            positionLabel.alpha = 1 - ((position.y > 0 ? 0 : positionYOld) + Math.Abs(position.y)) / (positionYOld + 32);
            if (positionLabel.alpha == 0)
            {
                _isAnimationLabel = false;
            }

            return;
        }

        if (_isAnimation)
        {
            // Colors swap once every kBlinkTime seconds.
            _timeAnimation -= Time.deltaTime;
            if (_timeAnimation > 0)
            {
                return;
            }

            _timeAnimation = kBlinkTime;

            _countAnimation += 1;

            foreach (var item in ProgressBar)
            {
                var current = item.GetComponent<UISprite>();
                current.color = current.color == Color.white ? _color : Color.white;
            }

            // After four swaps (about 1.2 seconds) one energy is spent and shown.
            if (_countAnimation > 3)
            {
                _isAnimation = false;

                // The energy read when the animation began is used, so the spend is always exactly
                // one point below that.
                EnergyRequest.Energy = _energy - 1;
                if (_energy == _maxEnergy)
                {
                    EnergyRequest.RechargeTime = RequestEnergy.FullRechargeTime;
                }

                SetEnergy(_energy - 1, (int)_timeToRegenerate);

                // Within the cap the segment of the spent point drops and fades along with the
                // "-1" label; _energy must be at least 1 here or the index is out of range.
                if (_energy <= _maxEnergy)
                {
                    UISprite progressBarEnergy = ProgressBar[_energy - 1].GetComponent<UISprite>();
                    Vector3 position = progressBarEnergy.gameObject.transform.localPosition;

                    positionYOld = Math.Abs(position.y);
                    iTween.MoveTo(
                       progressBarEnergy.gameObject,
                        iTween.Hash("position", new Vector3(position.x, -30, 0), "time", 2f, "islocal", true));

                    Vector3 animationPosition = AnimationObject.transform.localPosition;
                    AnimationObject.transform.localPosition = new Vector3(position.x - 27, position.y - 2, animationPosition.z);
                    animationPosition = AnimationObject.transform.localPosition;

                    AnimationObject.SetActive(true);
                    iTween.MoveTo(AnimationObject, iTween.Hash("position", new Vector3(animationPosition.x, -32, 0), "time", 2f, "islocal", true));
                }
                else
                {
                    // Above the cap no segment is removed; only the label floats down, and the
                    // fade is driven by the label branch at the top of Update.
                    _countAnimation = 0;
                    _isAnimationLabel = true;
                    Vector3 position = new Vector3(-30, 19, -7);
                    AnimationObject.transform.localPosition = position;
                    positionYOld = Math.Abs(position.y);
                    AnimationObject.SetActive(true);
                    iTween.MoveTo(AnimationObject, iTween.Hash("position", new Vector3(position.x, -32, position.z), "time", 2f, "islocal", true));
                }

                return;
            }
        }
        else if (_countAnimation > 3)
        {
            // Fades the dropped segment and the label together; _countAnimation resets when it is
            // fully gone, which lets SetEnergy redraw the bar.
            UISprite progressBarEnergy = ProgressBar[_energy - 1].GetComponent<UISprite>();
            Vector3 position = progressBarEnergy.gameObject.transform.localPosition;
            progressBarEnergy.alpha = 1 - ((position.y > 0 ? 0 : positionYOld) + Math.Abs(position.y)) / (positionYOld + 30);
            AnimationObject.GetComponent<UILabel>().alpha = progressBarEnergy.alpha;

            if (progressBarEnergy.alpha <= 0)
            {
                _countAnimation = 0;
            }
        }
    }

    /// <summary>
    /// Execute when the component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // Unhooks from the global dispatcher so it no longer calls into a destroyed component.
        RemoveEventHandlers();
    }
}
