/*
 * Builds the local player's power-up slots from the chosen power-ups, shows their buttons and runs
 * a power-up when its slot is used. It also plays the enemy's power-ups when "powerUpActivated"
 * arrives. PowerUps, PowerUpsContext, PowerUpButtons and PowerUpSprite are indexed by slot, so the
 * first two are filled in the same order and keep null for an empty slot. Lasting power-ups from
 * the enemy path are ticked each frame by Update until they report End.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PowerUpExecutor : MonoBehaviour
{
    private bool _isTrain = false;
    public List<IPowerUp> PowerUps = new List<IPowerUp>();
    public List<PowerUpContext> PowerUpsContext = new List<PowerUpContext>();
    public List<GameObject> PowerUpButtons = new List<GameObject>();
    public List<UISprite> PowerUpSprite = new List<UISprite>();

    /// <summary>
    /// Only lasting power-ups activated by the enemy are added here.
    /// </summary>
    public List<ILastingPowerUp> LastingPowerUps = new List<ILastingPowerUp>();

    private void OnEnable()
    {
        var powerUps = PlayerIONetwork.Instance.Player.ChosenPowerUps;
        bool missingPowerUp = false;

        for (int i = 0; i < powerUps.Count; i++)
        {
            var powerUp = powerUps[i];
            // A null entry still adds null below so slot numbers stay aligned; only its button
            // stays hidden.
            if (powerUp != null)
            {
                PowerUpButtons[i].SetActive(true);
                PowerUpSprite[i].spriteName = powerUp.Icon;
                PowerUpSprite[i].MakePixelPerfect();
            }
            else 
            {
                missingPowerUp = true;
            }
            PowerUps.Add(this.CreatePowerUp(powerUp));
            PowerUpsContext.Add(powerUp);
        }

        if (missingPowerUp)
        {
            GoogleAnalytics.SendEvent("Power-Up", "No Power-Up Warning", string.Empty, 0);
        }

        AddEventHandlers();

        // ExecutePowerUp checks this to skip reporting the use to the server.
        _isTrain = PlayerIONetwork.Instance.IsTrain;
    }

    private void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public void ExecutePowerUp1()
    {
        ExecutePowerUp(0);
    }

    public void ExecutePowerUp2()
    {
        ExecutePowerUp(1);
    }

    private void ExecutePowerUp(int slot)
    {
        var powerUp = PowerUps[slot];
        // An empty or unknown slot does nothing. Otherwise the power-up runs, its button hides
        // and, outside training, the server is told which slot was used.
        if (powerUp != null)
        {
            GoogleAnalytics.SendEvent("Power-Up", "Use", StringLocalization.Instance.Get(PowerUpsContext[slot].Name), 0L);
            powerUp.OnPlayerExecutes(this);
            PowerUpButtons[slot].SetActive(false);
            if (!_isTrain)
            {
                PlayerIONetwork.Instance.Player.UsePowerUp(slot);
            }
        }
    }

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("powerUpActivated", OnEnemyPowerUpActivated);
        EventDispatcher.Instance.AddEventHandler("powerUpTutorialEquip", OnPowerUpTutorialEquip);
    }

    public void RemoveEventHandlers()
    {
        EventDispatcher.Instance.RemoveEventHandler("powerUpActivated", OnEnemyPowerUpActivated);
        EventDispatcher.Instance.RemoveEventHandler("powerUpTutorialEquip", OnPowerUpTutorialEquip);
    }

    public void OnEnemyPowerUpActivated(EventArgs args)
    {
        PowerUpActivatedEventArgs playerArgs = args as PowerUpActivatedEventArgs;
        var powerUp = CreatePowerUp(playerArgs.Context);
        if (powerUp != null)
        {
            string type = playerArgs.Context.ModType;
            // With the boost, a power-up whose ModType equals DailyRewardTypes.DV is only logged,
            // with true as the last argument, and is never executed.
            if (PlayerIONetwork.Instance.Player.AntiDiversionBoost && type.Equals(DailyRewardTypes.DV.ToString()))
            {
                EventDispatcher.Instance.Dispatch("enemyPowerUpLog", new EnemyPowerUpActivatedEventArgs(playerArgs.Context.Icon, playerArgs.Context.Name, true));
                return;
            }
            EventDispatcher.Instance.Dispatch("enemyPowerUpLog", new EnemyPowerUpActivatedEventArgs(playerArgs.Context.Icon, playerArgs.Context.Name, false));
            powerUp.OnEnemyExecutes();

            // Lasting power-ups are kept so that Update can tick them until they end.
            if (powerUp is ILastingPowerUp)
            {
                LastingPowerUps.Add((ILastingPowerUp)powerUp);
            }
        }
    }

    public void OnPowerUpTutorialEquip(EventArgs args)
    {
        GameDataParser parser = new GameDataParser();
        var items = parser.Parse("GameData/GameData.txt");

        // Replaces the slots built in OnEnable with two fixed items from the game data file:
        // "pu-d1" in slot 0 and "pu-r1" in slot 1.
        PowerUps.Clear();
        PowerUpsContext.Clear();
        var context = (PowerUpContext)items.CreateItemContext("pu-d1");
        PowerUpButtons[0].SetActive(true);
        PowerUpSprite[0].spriteName = context.Icon;
        PowerUpSprite[0].MakePixelPerfect();
        PowerUps.Add(CreatePowerUp(context));
        PowerUpsContext.Add(context);
        context = (PowerUpContext)items.CreateItemContext("pu-r1");
        PowerUpButtons[1].SetActive(true);
        PowerUpSprite[1].spriteName = context.Icon;
        PowerUpSprite[1].MakePixelPerfect();
        PowerUps.Add(CreatePowerUp(context));
        PowerUpsContext.Add(context);
    }

    private IPowerUp CreatePowerUp(PowerUpContext powerUp)
    {
        if (powerUp == null)
        {
            return null;
        }
        // Unknown types also return null, which callers treat like an empty slot. "damage" is the
        // only case that receives this executor.
        switch (powerUp.Type)
        {
            case "blind": return new BlindPowerUp(powerUp);
            case "damage": return new DirectDamagePowerUp(powerUp, this);
            case "inversion": return new InvertControlPowerUp(powerUp);
            case "repair": return new RepairPowerUp(powerUp);
            case "weaponBlock": return new ShutdownWeaponPowerUp(powerUp);
            case "shield": return new TemporaryShieldPowerUp(powerUp);
        }
        return null;
    }

    private void Update()
    {
        // The loop runs backward so that RemoveAt leaves the indexes still to be visited in place.
        for (int i = LastingPowerUps.Count - 1; i >= 0; i--)
        {
            // Skips an index that no longer exists if the list shrank while an earlier element's
            // Update ran.
            if (i >= LastingPowerUps.Count)
                continue;
            if (LastingPowerUps[i] != null && !LastingPowerUps[i].End)
            {
                LastingPowerUps[i].Update();
            }
            else
            {
                // Null or ended entries are dropped. An entry that ends during its own Update is
                // removed on the next frame.
                LastingPowerUps.RemoveAt(i);
            }
        }
    }
}
