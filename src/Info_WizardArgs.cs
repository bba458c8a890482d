/*
 * Holds the settings for one Info_Wizard display: message text, which buttons appear, and the
 * title.
 */
using UnityEngine;

public class Info_WizardArgs : JS_WizardArg
{
    public enum TitleType
    {
        Info,
        Quit
    }

    /// <summary>
    /// Short form: Cancel hidden and Info title.
    /// </summary>
    public Info_WizardArgs(string message, bool okButton)
    {
        Message = message;
        OkButton = okButton;
        CancelButton = false;
        MessageTitle = TitleType.Info;
    }

    /// <summary>
    /// Cancel and title are given explicitly, as for a quit prompt.
    /// </summary>
    public Info_WizardArgs(string message, bool okButton, bool cancelButton, TitleType title)
    {
        Message = message;
        OkButton = okButton;
        CancelButton = cancelButton;
        MessageTitle = title;
    }

    public bool OkButton;
    public bool CancelButton;
    public TitleType MessageTitle;
    public string Message = string.Empty;
}
