using UnityEngine;


	/// <summary>
	/// A button that triggers playing a video ad for a zone when one is available,
	/// and logs the result of V4VC rewards.
	/// </summary>
	public class XPPlayVideoZoneButton : MonoBehaviour
	{
		#region Inspector Fields

		/// <summary>
		/// The GameObject meant for when the video ad is available to play
		/// </summary>

		public GameObject readyTexture;

		/// <summary>
		/// The GameObject meant for when the video ad is not available
		/// </summary>
	
		public GameObject notReadyTexture;

		/// <summary>
		/// The string zone ID that will be used to play the video ad.
		/// </summary>
		public string zoneIdKey = string.Empty;

		#endregion

		#region Private Variables

		public string message;
		public GameObject target;
		public bool state = true;

		#endregion

		#region Events

		/// <summary>
		/// Initialize any values before execution
		/// </summary>
		void OnEnable()
		{
			//Register this event to be called by all App Events
			AdColony.OnV4VCResult += onV4VCResult;
		}

		/// <summary>
		/// Deinitialize any values before being destroyed
		/// </summary>
		void OnDisable()
		{
			//Deregister this event from all App Events
			AdColony.OnV4VCResult -= onV4VCResult;
     	}
		
		#endregion

		#region Monobehavior overrides

		/// <summary>
		/// Every frame, check if video is available.
		/// </summary>
		void Update()
		{
            bool ready = ADCAdManager.IsVideoAvailableByZoneKey(zoneIdKey);
            readyTexture.SetActive(ready);
            notReadyTexture.SetActive(!ready);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The method to be used to perform the appropriate logic to trigger playing a video ad
		/// given a button press event (or touch).
		/// </summary>
		public void PerformButtonPressLogic()
		{
			// The same zoneIdKey is used for the availability check and the show call, so a press
			// with no ready video only logs.
			if (ADCAdManager.IsVideoAvailableByZoneKey(zoneIdKey) == true)
			{
                Debug.Log (zoneIdKey + " triggered playing a video ad.");
				ADCAdManager.ShowVideoAdByZoneKey(zoneIdKey,true,true);
			}
			else
			{
				Debug.Log(gameObject.name + " tried to trigger playing an ad, but the video is not available yet.");
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Subscribed in OnEnable and removed in OnDisable, so results arrive only while this
		/// component is enabled, and every enabled instance logs the same result.
		/// </summary>
		void onV4VCResult(bool success, string name, int amount )
		{
			// Failed results are not logged.
			if( success )
				Debug.Log( "V4VC SUCCESS: name = " + name + ", amount = " + amount);
		}


		#endregion
	}
