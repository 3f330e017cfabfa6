/*
 * Details panel for the mech's skins: it shows the selected skin's name, bonus rows and soft and
 * hard currency prices, and lets the player buy and apply that skin. A click on a list entry
 * stores that skin, turns on the loading indicator and dispatches "skinPanelInfo". This class
 * answers that event itself, refreshing the labels and showing the paint button only for a skin
 * that is not already worn. A "skinPainted" event for the selected skin's body texture hides the
 * indicator. OnPaintClicked charges the player, saves to the database and moves the list highlight
 * to the new skin.
 */
using System;
using Assets.Scripts.Network;
using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 15:19:38
/// Description:     Muestra los skinwindow que se han ganado
/// </summary>
public class SkinPanelView : MonoBehaviour, IEventListener
{
	public UILabel Name;
	public UILabel Description;
	public UILabel SoftCurrencyPrice;
	public UILabel HardCurrencyPrice;
    public UISprite SoftCurrencySprite;
    public UISprite HardCurrencySprite;

    public GameObject InfoPaint;
	public GameObject PaintDeactivateButton;
	public GameObject LoadingGroup;

    public UIGrid BonusGrid;
    public GameObject[] Rows;
    public GameObject[] RowSCIcons;
    public GameObject[] RowXPs;
    public UILabel[] RowTexts;
	
	/// <summary>
	/// The skin that the paint button applies; it is set by Init, by list clicks and by
	/// "skinPanelInfo".
	/// </summary>
	private SkinContext _selectedSkin;

    public void AddEventHandlers()
    {
        EventDispatcher.Instance.AddEventHandler("skinItemClicked", OnItemClicked);
        EventDispatcher.Instance.AddEventHandler("skinPanelInfo", OnSkinPanelInfo);
        EventDispatcher.Instance.AddEventHandler("skinPainted", OnSkinPainted);
    }

	public void RemoveEventHandlers()
	{
	    EventDispatcher.Instance.RemoveEventHandler("skinItemClicked", OnItemClicked);
	    EventDispatcher.Instance.RemoveEventHandler("skinPanelInfo", OnSkinPanelInfo);
	    EventDispatcher.Instance.RemoveEventHandler("skinPainted", OnSkinPainted);
	}

	private void Start()
	{
		AddEventHandlers();
		Init();
	}

	private void Init()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		MechContext mech = player.CurrentMechContext;
        
		// When the stored id matches no skin, this falls back to the body's first skin and writes
		// that id to the mech without saving to the database.
		SkinContext skin = mech.Body.Skins.Find(s => s.Id == mech.SkinId);
		if (skin == null)
		{
            skin = mech.Body.Skins[0];
            SaveSkin(skin);
		}
			
		Name.text = skin.Name;
		
		UpdateSkinDescription(PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Corporation, skin.Id);
		
		SoftCurrencyPrice.text = skin.SoftCurrency.ToString();
		HardCurrencyPrice.text = skin.HardCurrency.ToString ();
			
		// Init shows the skin the mech wears, so the paint button starts hidden.
		SetActivationObject(false);
	    RepositionSkinNext(SoftCurrencyPrice, SoftCurrencySprite);
	    RepositionSkinNext(HardCurrencyPrice, HardCurrencySprite);

		_selectedSkin = skin;
	}
	
	private void OnDestroy ()
	{
		RemoveEventHandlers();
	}

	private void OnEnable()
	{
		LoadingGroup.SetActive(false);
	}
	
	private void OnItemClicked(EventArgs args)
	{
	    SkinClickedEventArgs skinArgs = args as SkinClickedEventArgs;
	    _selectedSkin = skinArgs.Item.Context;

		LoadingGroup.SetActive(true);

		EventDispatcher.Instance.Dispatch("skinPanelInfo", new SkinPanelInfoEventArgs(_selectedSkin));
	}
	
	private void SaveSkin(SkinContext context)
	{
		PlayerIONetwork.Instance.Player.CurrentMechContext.SkinId = context.Id;
	}
	
	private void OnSkinPanelInfo(EventArgs args)
	{
	    SkinPanelInfoEventArgs ev = args as SkinPanelInfoEventArgs;
        SkinContext context = ev.Context;
		
		if (context != null)
		{
			Debug.Log("Selected skin");
			
			Name.text = context.Name;
            UpdateSkinDescription(PlayerIONetwork.Instance.Player.CurrentMechContext.Body.Corporation, context.Id);
            SoftCurrencyPrice.text = context.SoftCurrency.ToString();
            HardCurrencyPrice.text = context.HardCurrency.ToString();
		    RepositionSkinNext(SoftCurrencyPrice, SoftCurrencySprite);
		    RepositionSkinNext(HardCurrencyPrice, HardCurrencySprite);
			
			// Only a skin other than the worn one can be painted, and only the currencies it
			// actually costs are shown; for example, soft 0 and hard 5 shows just the hard price
			// and its icon.
			if (PlayerIONetwork.Instance.Player.CurrentMechContext.SkinId != context.Id)
			{
				SetActivationObject(true);
				SoftCurrencySprite.gameObject.SetActive(context.SoftCurrency > 0);
				HardCurrencySprite.gameObject.SetActive(context.HardCurrency > 0);
				SoftCurrencyPrice.gameObject.SetActive(context.SoftCurrency > 0);
				HardCurrencyPrice.gameObject.SetActive(context.HardCurrency > 0);
			}
			else
			{
				SetActivationObject(false);
			}
		}
		
		// This is stored even when Context is null.
		_selectedSkin = ev.Context;
	}
	
	private void OnSkinPainted(EventArgs args)
	{
	    SkinPaintedEventArgs skinArgs = args as SkinPaintedEventArgs;

		if (_selectedSkin == null)
		{
			return;
		}
		
        // Paint results for other textures, such as a skin clicked earlier, leave the indicator
        // on.
        if (_selectedSkin.BodyPath == skinArgs.TextureFileName)
		{
            LoadingGroup.SetActive(false);
		}
	}

	private void OnPaintClicked()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
        // Both prices must be affordable at once. A skin costing 100 soft and 5 hard is refused
        // for a player with 50 soft and 10 hard, and the player is sent to "notEnoughCredits"
        // because soft price is tested first. "notEnoughMaterialX" is reached only for skins with
        // no soft price.
        if (_selectedSkin.SoftCurrency <= player.SoftCurrency && _selectedSkin.HardCurrency <= player.HardCurrency)
		{
            player.SoftCurrency -= _selectedSkin.SoftCurrency;
            player.HardCurrency -= _selectedSkin.HardCurrency;

			player.CurrentMechContext.SkinId = _selectedSkin.Id;
			SaveSkin(_selectedSkin);
			
            // This runs after both currencies and the skin id have changed, so one database write
            // carries all three.
            PlayerIONetwork.Instance.Player.SaveToDb();

			// Deselecting and then selecting makes the list move its highlight to the bought skin;
			// the paint button is then hidden because that skin is now worn.
			EventDispatcher.Instance.Dispatch("skinDeselectAll", new EventArgs());
			EventDispatcher.Instance.Dispatch("skinItemSelect", new SkinItemSelectEventArgs(_selectedSkin.Id));

			SetActivationObject(false);
			
			EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(2, null));
			
			if (_selectedSkin.HardCurrency > 0)
			{
		    	GoogleAnalytics.SendEvent("Texture", "Paint Premium", _selectedSkin.Id, _selectedSkin.HardCurrency);
			}
			else
			{
				GoogleAnalytics.SendEvent("Texture", "Paint Common", _selectedSkin.Id, 0);
			}
		}
        else if (_selectedSkin.SoftCurrency > 0)
        {
            EventDispatcher.Instance.Dispatch("notEnoughCredits", new GoToStoreEventArgs(null));
        }
        else if (_selectedSkin.HardCurrency > 0)
        {
            EventDispatcher.Instance.Dispatch("notEnoughMaterialX", new GoToStoreEventArgs(null));
        }
	}
	
	public void OnClose ()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		EventDispatcher.Instance.Dispatch("robotChosenToEquip", new RobotChosenForEquipEventArgs(player.CurrentMechContext));
	}

	/// <summary>
	/// true shows the paint controls and hides the deactivated button; false does the reverse.
	/// </summary>
	private void SetActivationObject(bool flag)
	{
		InfoPaint.SetActive(flag);
		PaintDeactivateButton.SetActive(!flag);
	}
 
    private void RepositionSkinNext(UILabel text, UISprite picture)
    {
        // The label width is its x scale times its relative size; the icon goes left of centre and
        // the label starts 5 units after the icon. For example, text width 40 and icon width 20
        // put the icon at -(40+20)/2-5 = -35 and the text at 5-35+20 = -10.
        float scaleText = text.transform.localScale.x*text.relativeSize.x;
        float scaleImage = picture.transform.localScale.x;
        Vector3 imageLocalPosition = picture.transform.localPosition;
        imageLocalPosition.x = -(scaleText + scaleImage) / 2 - 5;
        picture.transform.localPosition = imageLocalPosition;
        
        imageLocalPosition = text.transform.localPosition;
        imageLocalPosition.x = 5 + picture.transform.localPosition.x + scaleImage;
        text.transform.localPosition = imageLocalPosition;
    }

    private void UpdateSkinDescription(string corporation, string skinId)
    {
        BonusContext context = ItemsConstructor<BonusConstructor, BonusContext>.Instance.GetContextBySkin(corporation, skinId);
	    string description = string.Empty;
        // All rows are hidden first, then filled from index 0. An experience bonus takes the first
        // row and a soft-currency bonus the next free one, so with no experience bonus the
        // currency bonus uses row 0. Each row array needs an entry for each bonus shown.
        foreach (GameObject row in Rows)
        {
            row.SetActive(false);
        }
        
        if (context != null)
        {
            int cur = 0;

            if (context.Experience > 0)
            {
                Rows[cur].SetActive(true);
                RowXPs[cur].SetActive(true);
                RowSCIcons[cur].SetActive(false);

                RowTexts[cur].text = string.Format("{0}%", context.Experience);
                // The percentage label is anchored to the icon shown in its row.
                RowTexts[cur].GetComponent<UIAnchor>().widgetContainer = RowXPs[cur].GetComponent<UIWidget>();

                ++cur;
            }
            
            if (context.SoftCurrency > 0)
            {
                Rows[cur].SetActive(true);
                RowXPs[cur].SetActive(false);
                RowSCIcons[cur].SetActive(true);

                RowTexts[cur].text = string.Format("{0}%", context.SoftCurrency);
                RowTexts[cur].GetComponent<UIAnchor>().widgetContainer = RowSCIcons[cur].GetComponent<UIWidget>();

                ++cur;
            }

            BonusGrid.repositionNow = true;
        }
    }
}
