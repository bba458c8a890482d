/*
 * Stores one message entry with its sender's Facebook id, name, type, time and profile picture,
 * optionally tied to an HB_MessageRecordControl row. Each constructor fills the fields, binds the
 * row, and asks ServerServicesManager for the sender's 200 by 200 Graph picture. When the picture
 * arrives, the texture is stored and a WaitHandle is set up to draw it on a bound row.
 * CleanWaitHandle removes that waiter.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class sr_MessageRecord 
{
    #region public members
    public string msgType = "0";
    public string facebookID = string.Empty;
    public string playerName = string.Empty;
    public string messageTime = string.Empty;
    public Texture2D ProfileTexture = null;

    public GameObject _BindingObj = null;
    /// <summary>
    /// Only the row's GameObject is stored; the getter looks the component up on each read and
    /// returns null when nothing is bound.
    /// </summary>
    public HB_MessageRecordControl BindingControl
    {
        get
        {
            if (_BindingObj != null)
            {
                return _BindingObj.GetComponent<HB_MessageRecordControl>();
            }
            return null;
        }

        set
        {
            // Assigning null keeps the old binding. A new row shows the text at once, and the
            // picture only if it has already loaded; otherwise the download callback's waiter
            // draws it.
            if (value != null)
            {
                _BindingObj = value.gameObject;
                value.DisplayPlayerInfo(this);
                if (ProfileTexture != null)
                {
                    value.DisplayProfilePicture(this);
                }
            }
        }
    }
    /// <summary>
    /// GameObject of the pending waiter, set in the download callback.
    /// </summary>
    private GameObject _WaitToDisplayPicture = null;
    #endregion

    #region contruction
    public sr_MessageRecord(string fbId, string fbName, string type, string msgTime, HB_MessageRecordControl bindingControl)
    {
        facebookID = fbId;
        playerName = fbName;
        msgType = type;
        messageTime = msgTime;
        BindingControl = bindingControl;
        if (BindingControl != null)
        {
            BindingControl.DisplayPlayerInfo(this);
        }

        RequestArgs _getArg = new RequestArgs();
        _getArg.www = new WWW("https://graph.facebook.com/" + facebookID + "/picture?width=200&height=200");

        ServerServicesManager.Instance.SendRequest(
            delegate(GameObject s, RequestArgs a, RequestResult r)
            {
                ProfileTexture = r.www.texture;

                WaitHandle waitForWriteRecord = WaitHandle.WaitFor(
                delegate()
                {
                    // The waiter's condition: a row must be bound before the picture is drawn.
                    return (BindingControl != null);
                },
                delegate()
                {
                    BindingControl.DisplayProfilePicture(this);
                });

                _WaitToDisplayPicture = waitForWriteRecord.gameObject;
                // Names the waiter object after the player so pending ones can be told apart in
                // the hierarchy.
                waitForWriteRecord.name = "WaitToDisplayPicture_" + playerName.ToString();
            }
            , _getArg
        );
    }

    public ServicesCallback _ServicesCallback;
    public sr_MessageRecord(Dictionary<string, object> jC, HB_MessageRecordControl bindingControl)
    {
        // A null dictionary leaves the defaults and sends no picture request.
        if (jC == null)
            return;

        // The dictionary must contain "id" and "name"; msgType keeps its default "0" and
        // messageTime stays empty.
        facebookID = jC["id"].ToString();
        playerName = jC["name"].ToString();
        
        BindingControl = bindingControl;
        if (BindingControl != null)
        {
            BindingControl.DisplayPlayerInfo(this);
        }

        RequestArgs _getArg = new RequestArgs();
        _getArg.www = new WWW("https://graph.facebook.com/" + facebookID + "/picture?width=200&height=200");

        Debug.Log(_getArg.www.url);

        // The callback is kept in a public field as well as passed to SendRequest.
        _ServicesCallback = 
            delegate(GameObject sender, RequestArgs args, RequestResult r)
            {
                ProfileTexture = r.www.texture;

                WaitHandle waitForWriteRecord = WaitHandle.WaitFor(
                    delegate()
                    {
                        return (BindingControl != null);
                    },
                    delegate()
                    {
                        BindingControl.DisplayProfilePicture(this);
                    });

                _WaitToDisplayPicture = waitForWriteRecord.gameObject;
                waitForWriteRecord.name = "WaitToDisplayPicture_" + playerName.ToString();
            }
        ;

        ServerServicesManager.Instance.SendRequest(_ServicesCallback, _getArg);
    }

    public void CleanWaitHandle()
    {
        // Nothing is destroyed until the picture request has completed and created the waiter.
        if(_WaitToDisplayPicture != null)
        {
            MonoBehaviour.Destroy(_WaitToDisplayPicture);
        }
    }
    #endregion
}
