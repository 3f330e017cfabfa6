/*
 * Same stepwise counter as AnimatedTwoAdder, but it drives a LosePopup: subclasses decide what
 * Start shows and where each AddValue step goes. The constructor derives step intervals and sizes
 * per channel. Update runs once per frame and starts the effect on the first frame the timer turns
 * positive, claiming a counter loop from the popup. It then adds steps on each channel until both
 * totals are reached and releases the loop.
 */
using UnityEngine;

public abstract class AnimatedTwoLoseAdder : RewardAnimatedAdder
{
    protected abstract void AddValue(int valueExp, int valueSC);
    protected abstract void Start();
    protected LosePopup _losePopup;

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
    /// Shared clock of both channels, cleared after any step. PaintBonusLoseAdder starts it at
    /// minus its delay.
    /// </summary>
    protected float _sinceLastAdding;
    private bool _started;
    /// <summary>
    /// Loop number from LosePopup.PlayRewardCounter; 0 when both loops were busy, which
    /// StopRewardCounter ignores.
    /// </summary>
    private int _channel;

    public AnimatedTwoLoseAdder(LosePopup losePopup, int toAddExp, int toAddSC, float seconds)
    {
        this._losePopup = losePopup;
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
        // Steps never come faster than 30 per second. Example: 100 over 0.8 s is capped to 24
        // steps of (int)(100 / 24) = 4, which reaches exactly 100 after 25 steps.
        if (this.oncePerExp < (1f / 30f))
        {
            this.oncePerExp = 1f / 30f;
            float iterationsExp = seconds / this.oncePerExp;
            this.addPerExp = (int)(toAddExp / iterationsExp);
        }
        this.oncePerSC = seconds / toAddSC;
        this.addPerSC = 1;
        if (this.oncePerSC < (1f / 30f))
        {
            this.oncePerSC = 1f / 30f;
            float iterationsSC = seconds / this.oncePerSC;
            this.addPerSC = (int)(toAddSC / iterationsSC);
        }
    }

    public void Update()
    {
        if (!_enabledExp && !_enabledSC)
        {
            return;
        }
        this._sinceLastAdding += Time.deltaTime;
        // Start and the loop are set off on the first positive frame without adding anything yet.
        if ((this._sinceLastAdding > 0f) && !this._started)
        {
            this.Start();
            this._channel = this._losePopup.PlayRewardCounter();
            this._started = true;
        }
        else
        {
            bool tickedExp = false;
            bool tickedSC = false;
            if (_enabledExp)
            {
                if (this._sinceLastAdding >= this.oncePerExp && (this.addedExp < this._toAddExp))
                {
                    int valueToAdd;
                    tickedExp = true;
                    this.addedExp += this.addPerExp;
                    valueToAdd = addPerExp;
                    if (this.addedExp > this._toAddExp)
                    {
                        valueToAdd = addPerExp - (addedExp - _toAddExp);
                        _enabledExp = false;
                        _losePopup.StopRewardCounter(this._channel);
                    }
                    this.AddValue(valueToAdd, 0);
                }
                else if (this._sinceLastAdding >= this.oncePerExp)
                {
                    _enabledExp = false;
                }
            }
            if (_enabledSC)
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
                        _losePopup.StopRewardCounter(this._channel);
                    }
                    this.AddValue(0, valueToAdd);
                }
                else if (this._sinceLastAdding >= this.oncePerSC)
                {
                    _enabledSC = false;
                }
            }
            // Any step restarts the shared timer for both channels.
            if (tickedExp || tickedSC)
            {
                this._sinceLastAdding = 0f;
            }
            if (!_enabledExp && !_enabledSC)
            {
                _losePopup.StopRewardCounter(this._channel);
            }
        }
    }
}
