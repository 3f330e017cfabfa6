/*
 * Generic confirmation dialog. Init fills the title, message and button text and shows the dialog.
 * With an icon, the message goes in a right-hand label placed beside the icon; without one, it
 * goes in the plain label. Confirming hides the dialog and runs the stored callback, while closing
 * only hides it. The two EventArgs classes carry the same values or an optional callback for
 * requests to open dialogs.
 */
using System;
using UnityEngine;

public class ConfirmPopup : MonoBehaviour
{
    public delegate void OnConfirmDelegate();

    public UILabel Title;
    public UILabel Message;
    public UILabel MessageRight;
    public UILabel OkButton;
    public UISprite Icon;
		
    private OnConfirmDelegate _onConfirm;

    public void Init(string icon, string title, string message, OnConfirmDelegate onConfirm)
    {
       // This overload uses the localized OK text for the button.
       Init(icon, title, message, StringLocalization.Instance.Get("Han-Popups-ok"), onConfirm);
    }

    public void Init(string icon, string title, string message, string okButton, OnConfirmDelegate onConfirm)
    {
        Icon.spriteName = icon;
				Icon.MakePixelPerfect();
        Title.text = title;
        // Both labels get the same text, so whichever one is active below shows it.
        MessageRight.text = Message.text = message;
        _onConfirm = onConfirm;
        
        // A null or empty icon selects the plain label and hides the icon sprite.
        Message.gameObject.SetActive(string.IsNullOrEmpty(icon));
        MessageRight.gameObject.SetActive(!string.IsNullOrEmpty(icon));
        Icon.gameObject.SetActive(!string.IsNullOrEmpty(icon));               

        gameObject.SetActive(true);
        
        OkButton.text = okButton;

        if (!string.IsNullOrEmpty(icon))
        {
            RepositionIconLabel(MessageRight, Icon);
        }
    }

    public void OnConfirmClicked()
    {
        gameObject.SetActive(false);
        // The dialog hides before the callback runs; _onConfirm is called without a null check.
        _onConfirm();
    }
    
    public void OnCloseClicked()
    {
		gameObject.SetActive(false);
    }

    /// <summary>
    /// Text wider than 600 is wrapped at 600 with up to 7 lines and then measured again. With text
    /// width 400 and icon width 100, the icon goes to x = -(250 + 20) = -270 and the text to x = 20
    /// + (-270 + 100) = -150.
    /// </summary>
    private void RepositionIconLabel(UILabel text, UISprite picture)
    {
        float textWidth = text.transform.localScale.x * text.relativeSize.x;
        if (textWidth > 600)
        {
            text.lineWidth = 600;
            text.maxLineCount = 7;
            textWidth = 600;
        }

        textWidth = text.transform.localScale.x * text.relativeSize.x;
        float pictureWidth = picture.transform.localScale.x;

        Vector3 newPos = picture.transform.localPosition;
        newPos.x = -((textWidth + pictureWidth) / 2 + 20);
        picture.transform.localPosition = newPos;

        newPos = text.transform.localPosition;
        newPos.x = 20 + (picture.transform.localPosition.x + pictureWidth);
        text.transform.localPosition = newPos;
    }
}
public class ConfirmPopupEventArgs : EventArgs
{
    public string Title;
    public string Message;
    public string Icon;
    public string OkButtonText;
    public ConfirmPopup.OnConfirmDelegate OnConfirm;

    /// <summary>
    /// No icon, title "Confirm", button "OK".
    /// </summary>
    public ConfirmPopupEventArgs(string message, ConfirmPopup.OnConfirmDelegate onConfirm) : this(string.Empty, "Confirm", message, "OK", onConfirm)
    {
    }

    public ConfirmPopupEventArgs(string icon, string title, string message, string okButtonText, ConfirmPopup.OnConfirmDelegate onConfirm)
    {
        Icon = icon;
        Title = title;
        Message = message;
        OnConfirm = onConfirm;
        OkButtonText = okButtonText;
    }

    public ConfirmPopupEventArgs(string title, string message, ConfirmPopup.OnConfirmDelegate onConfirm) : this(string.Empty, title, message, "OK", onConfirm)
    {
    }
}

public class GoToStoreEventArgs: EventArgs
{
    private ConfirmPopup.OnConfirmDelegate OnConfirm;

    /// <summary>
    /// The callback is optional; InvokeOnConfirm does nothing when it is null.
    /// </summary>
    public GoToStoreEventArgs(ConfirmPopup.OnConfirmDelegate onConfirm = null)
    {
        OnConfirm = onConfirm;
    }

    public void InvokeOnConfirm()
    {
        if (OnConfirm != null)
        {
            OnConfirm.Invoke();
        }
    }
}
