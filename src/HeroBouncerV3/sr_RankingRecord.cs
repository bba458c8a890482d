/*
 * Holds one leaderboard entry and a link to the row that displays it. Both full constructors fill
 * the fields, clamp experience at zero, show the player info on any given row and request the
 * player's 200×200 Facebook profile picture. When the picture arrives, a WaitHandle waits for a
 * bound row and then shows the picture on it. BindingControl stores the row's GameObject, and each
 * assignment redraws the row, including the picture if it already exists. So binding either before
 * or after the download ends with the picture shown.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

namespace HeroBouncerV3
{
    [System.Serializable]
    public class sr_RankingRecord
    {
        public bool ready = false;
        public int rank = -1;

        public int usingBouncerID = 0;
        public string facebookID = null;
        public string playerName = null;
        public int experience = 0;
        public string nextTime = null;
        public Texture2D ProfileTexture = null;
        /// <summary>
        /// GameObject of the pending WaitHandle, kept so that CleanWaitHandle can destroy it.
        /// </summary>
        private GameObject _WaitToDisplayPicture = null;

        private GameObject _BindingObj = null;

        public sr_RankingRecord() { }

        public sr_RankingRecord(int rk, string fid, string name, int score, int bouncer, HB_RankingRecordControl bindingControl)
        {
            rank = rk;
            facebookID = fid;
            playerName = name;
            experience = Mathf.Max(0, score);
            usingBouncerID = bouncer;

            BindingControl = bindingControl;

			if (BindingControl != null)
			{
				BindingControl.DisplayPlayerInfo(this);
			}

			string webUrl = "https://graph.facebook.com/" + facebookID + "/picture?width=200&height=200";
			RequestArgs requestArg = new RequestArgs(webUrl);
			ServerServicesManager.Instance.SendRequest(
				(sender, args, result) =>
				{
					// The texture is stored first, so a row bound later draws it through the
					// BindingControl setter.
					this.ProfileTexture = result.www.texture;

                    WaitHandle waitHandle = WaitHandle.WaitFor(() => BindingControl != null, () =>
					{
						BindingControl.DisplayProfilePicture(this);
					});

                    _WaitToDisplayPicture = waitHandle.gameObject;
                    // Named by rank, such as "WaitToDisplayPicture_3", to tell the waiting objects
                    // apart in the scene hierarchy.
                    waitHandle.name = "WaitToDisplayPicture_" + this.rank.ToString();
				}, requestArg);
		}

		public sr_RankingRecord(int rk, Dictionary<string, object> jC, HB_RankingRecordControl bindingControl)
		{
			// A null dictionary leaves every default in place: rank -1, no row bound and no
			// picture request.
			if (jC == null)
				return;

			rank = rk;
			// The keys id, name, exp and ub must all be present, and exp and ub must parse as
			// integers; a negative exp becomes 0.
			facebookID = jC["id"].ToString();
			playerName = jC["name"].ToString();
			experience = Mathf.Max(0, int.Parse(jC["exp"].ToString()));
			usingBouncerID = int.Parse(jC["ub"].ToString());

			BindingControl = bindingControl;

			if (BindingControl != null)
			{
				BindingControl.DisplayPlayerInfo(this);
			}

			// Fetch picture from facebook
			string webUrl = "https://graph.facebook.com/" + facebookID + "/picture?width=200&height=200";
			RequestArgs requestArg = new RequestArgs(webUrl);
			ServerServicesManager.Instance.SendRequest(
				(sender, args, result) =>
				{
					this.ProfileTexture = result.www.texture;

                    WaitHandle waitHandle = WaitHandle.WaitFor(() => BindingControl != null, () =>
					{
						BindingControl.DisplayProfilePicture(this);
					});

                    _WaitToDisplayPicture = waitHandle.gameObject;
                    waitHandle.name = "WaitToDisplayPicture_" + this.rank.ToString();
				}, requestArg);
		}

		public void CleanWaitHandle()
		{
			if (_WaitToDisplayPicture != null)
				GameObject.Destroy(_WaitToDisplayPicture);
		}

        /// <summary>
        /// The getter reads the component from the stored GameObject on each call and returns null
        /// while nothing is bound. Assigning null is ignored, so the previous row stays bound.
        /// </summary>
        public HB_RankingRecordControl BindingControl
        {
            get
            {
                if (_BindingObj != null)
                {
                    return _BindingObj.GetComponent<HB_RankingRecordControl>();
                }

                return null;
            }

            set
            {
                if (value != null)
                {
                    _BindingObj = value.gameObject;
                    value.DisplayPlayerInfo(this);

                    if (this.ProfileTexture != null)
                    {
                        value.DisplayProfilePicture(this);
                    }
                }
            }
        }
    }
}
