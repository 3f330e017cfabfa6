/*
 * Base for a reward counter that feeds experience and soft currency into a WinPopup in small steps
 * over a given number of seconds, with subclasses supplying what Start does and where AddValue
 * puts each step. The constructor works out each channel's step interval and step size. Update,
 * called once per frame by its owner, starts the effect on the first frame the timer goes positive
 * and asks the popup for a counter sound. It then hands out steps until both channels are done and
 * stops that sound.
 */
using UnityEngine;

public abstract class AnimatedTwoAdder : RewardAnimatedAdder
{
    protected abstract void AddValue(int valueExp, int valueSC);
    protected abstract void Start();
    protected WinPopup _winPopup;
    private int _toAddExp;
    private int _toAddSC;
    private float oncePerExp;
    private float oncePerSC;
    private int addPerExp;
    private int addPerSC;
    private int addedExp;
    private int addedSC;
    private bool _enabledExp = true;
    private bool _enabledSC = true;
    /// <summary>
    /// One timer serves both channels and is reset whenever either channel adds a step. A negative
    /// starting value set by a subclass postpones Start.
    /// </summary>
    protected float _sinceLastAdding;
    private bool _started;
    /// <summary>
    /// Sound channel returned by PlayRewardCounter and passed back to StopRewardCounter.
    /// </summary>
    private int _channel;

    public AnimatedTwoAdder(WinPopup winPopup, int toAddExp, int toAddSC, float seconds)
    {
        this._winPopup = winPopup;
        this.oncePerExp = seconds / toAddExp;
        this.addPerExp = 1;
        this._toAddExp = toAddExp;
        this._toAddSC = toAddSC;
        if (toAddSC == 0)
        {
            _enabledSC = false;
        }
        if (toAddExp == 0)
        {
            _enabledExp = false;
        }
        // Intervals are held at no less than a thirtieth of a second, so larger totals move in
        // bigger steps. Example: 77 over 0.8 s gives 24 intervals and steps of (int)(77 / 24) = 3.
        if (this.oncePerExp < (1f / 30f))
        {
            this.oncePerExp = 1f / 30f;
            float iterationsExp = seconds / this.oncePerExp;
            this.addPerExp = (int) (toAddExp / iterationsExp);
        }
        this.oncePerSC = seconds / toAddSC;
        this.addPerSC = 1;
        if (this.oncePerSC < (1f / 30f))
        {
            this.oncePerSC = 1f / 30f;
            float iterationsSC = seconds / this.oncePerSC;
            this.addPerSC = (int) (toAddSC / iterationsSC);
        }
    }

    public void Update()
    {
        if (!_enabledExp && !_enabledSC)
        {
            return;
        }
        this._sinceLastAdding += Time.deltaTime;
        // The frame that starts the effect adds nothing; every later frame takes the else branch.
        if ((this._sinceLastAdding > 0f) && !this._started)
        {
            this.Start();
            this._channel = this._winPopup.PlayRewardCounter();
            this._started = true;
        }
        else
        {
            bool tickedExp = false;
            bool tickedSC = false;
            if(_enabledExp)
            {
                if (this._sinceLastAdding >= this.oncePerExp && (this.addedExp < this._toAddExp))
                {
                    int valueToAdd;
                    tickedExp = true;
                    this.addedExp += this.addPerExp;
                    valueToAdd = addPerExp;
                    // The last step is cut to what is left. With steps of 3 toward 77, the 26th
                    // step brings addedExp to 78 and adds only 2.
                    if (this.addedExp > this._toAddExp)
                    {
                        valueToAdd = addPerExp - (addedExp - _toAddExp);
                        _enabledExp = false;
                        _winPopup.StopRewardCounter(this._channel);
                    }
                    this.AddValue(valueToAdd, 0);
                }
                else if (this._sinceLastAdding >= this.oncePerExp)
                {
                    _enabledExp = false;
                }
            }
            if(_enabledSC)
            {
                if (this._sinceLastAdding >= this.oncePerSC && (this.addedSC < this._toAddSC))
                {
                    int valueToAdd;
                    tickedSC = true;
                    this.addedSC += this.addPerSC;
                    valueToAdd = this.addPerSC;
                    if (this.addedSC > this._toAddSC)
                    {
                        valueToAdd = addPerSC - (addedSC - _toAddSC);
                        _enabledSC = false;
                        _winPopup.StopRewardCounter(this._channel);
                    }
                    this.AddValue(0, valueToAdd);
                }
                else if (this._sinceLastAdding >= this.oncePerSC)
                {
                    _enabledSC = false;
                }
            }
            // Resetting after any step means the next step of either channel is timed from this
            // frame.
            if (tickedExp || tickedSC)
            {
                this._sinceLastAdding = 0f;
            }
            if (!_enabledExp && !_enabledSC)
            {
                _winPopup.StopRewardCounter(this._channel);
            }
        }
    }
}
