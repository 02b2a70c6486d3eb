using System;
using Reign;
using UnityEngine;

public class AdsCalls : MonoBehaviour
{
    public static Ad ad;
    string adStatus;
    /// <summary>
    ///     The single instance that persists across scenes.
    /// </summary>
    public static AdsCalls Singleton { get; private set; }

    void Awake()
    {
        if (Singleton != null)
        {
            Destroy(gameObject);
            return;
        }
        Singleton = this;

        // we want this to persist across scenes

        DontDestroyOnLoad(gameObject);

        // Inform the user that we are trying to create an ad.

        this.adStatus = "none";

        // Create the ad.
        AdDesc description = new AdDesc();
        
        description.Testing = false;
        description.Visible = true;
        description.EventCallback = new AdEventCallbackMethod( adEvent );
        // Use the built in Ad Mediators that Reign provides.  This is useful for testing in the Unity Editor.

        description.Editor_AdAPI = AdAPIs.AdMof;

        // The Reign Ad Mediators provide ad placement functionality.  The Ad Mediators will automatically
        // convert your ad placement to the ad placement used by the supported ad services.

        description.Editor_AdGravity = AdGravity.Bottom;

        // If using the Reign supplied Ad Mediators you can specify the size and initial placement of the ad.

        description.Editor_AdHeight = 32;
        description.Editor_AdWidth = 256;
        description.Editor_MillennialMediaAdvertising_APID = string.Empty;		// Specify an empty string to use testing ads.
        description.Editor_MillennialMediaAdvertising_AdGravity = AdGravity.Bottom;
        description.Editor_GuiAdScale = 1.0f;

        // Win8 platforms can choose either Microsoft ads or an Ad Mediator.

        description.Win8_AdAPI = AdAPIs.AdMofAsync;
        // App Hub ≈ Your Apps ≈ App home ≈ Monetization options ≈ ad units ≈ Create another ad unit (If not set, a testing ad will be created)
        description.Win8_MicrosoftAdvertising_ApplicationID = string.Empty;
        description.Win8_MicrosoftAdvertising_UnitID = string.Empty;
        description.Win8_MicrosoftAdvertising_AdGravity = AdGravity.Bottom;
        description.Win8_MicrosoftAdvertising_AdSize = Win8_MicrosoftAdvertising_AdSize.Rectangle_300x250;

        // Windows Phone 8s can choose either Microsoft ads or Admob - Google.

        description.WP8_AdAPI = AdAPIs.AdMofAsync;
		description.WP8_MicrosoftAdvertising_ApplicationID = string.Empty;
		description.WP8_MicrosoftAdvertising_UnitID = string.Empty;
		description.WP8_MicrosoftAdvertising_AdGravity = AdGravity.Bottom;
		description.WP8_MicrosoftAdvertising_AdSize = WP8_MicrosoftAdvertising_AdSize.Portrait_300x50;
		
		description.WP8_AdMob_UnitID = GameStateManager.ManifestData.WP_ADS_ID_Banner;
		description.WP8_AdMob_AdGravity = AdGravity.Bottom;
		description.WP8_AdMob_AdSize = WP8_AdMob_AdSize.Banner;

        // BB10 can use BlackBerry Advertising o Millennial Media.

        description.BB10_AdAPI = AdAPIs.BlackBerryAdvertising;
        description.BB10_BlackBerryAdvertising_ZoneID = String.Empty;
        description.BB10_BlackBerryAdvertising_AdGravity = AdGravity.Bottom;
        description.BB10_BlackBerryAdvertising_AdSize = BB10_BlackBerryAdvertising_AdSize.Banner_320x50;

        description.BB10_MillennialMediaAdvertising_APID = string.Empty;		// Specify an empty string to use testing ads.
        description.BB10_MillennialMediaAdvertising_AdGravity = AdGravity.Bottom;
        description.BB10_GuiAdScale = 2.0f;

        // iOS can use iAd or Admob - Google.

        description.iOS_AdAPI = AdAPIs.AdMofAsync;			// Let Reign choose a Mediator depending on the Operation System (iOS) the ad is being created on
        description.iOS_iAd_AdGravity = AdGravity.Bottom;

        // When using the built in Ad Mediators you will need to specify the ad identifier.

        description.iOS_AdMob_AdGravity = AdGravity.Bottom;
        description.iOS_AdMob_UnitID = string.Empty;
        description.iOS_AdMob_AdSize = iOS_AdMob_AdSize.Banner;

        // Android can use either Admob - Google or AmazonAds.

        description.Android_AdAPI = AdAPIs.AdMofAsync;			// Let Reign choose a Mediator depending on the Operation System (Android) the ad is being created on
        description.Android_AdMob_UnitID = GameStateManager.ManifestData.AND_ADS_ID_Banner;
        description.Android_AdMob_AdGravity = AdGravity.Bottom;
        description.Android_AdMob_AdSize = Android_AdMob_AdSize.Banner;

        // Amazon Ads.

        description.Android_AmazonAds_ApplicationKey = String.Empty;
        description.Android_AmazonAds_AdSize = Android_AmazonAds_AdSize._320x50;
        description.Android_AmazonAds_AdGravity = AdGravity.Bottom;

        // Create the ad.
        ad = AdManager.CreateAd( description, new AdCreatedCallbackMethod( adCreatedCallback ) );
    }

    /// <summary>
    /// Callback used when the Ad has been created.
    /// </summary>
    /// <param name="succeeded">True if the ad was successfully created, false if the ad failed to be created.</param>
    private void adCreatedCallback( bool succeeded )
    {
        if ( succeeded )
        {
            this.adStatus = "Ads Succeded";
        }
        else
        {
            this.adStatus = "Ads Failed";
        }
    }

    /// <summary>
    /// Callback function that is called when an ad event ocurs.
    /// </summary>
    /// <param name="adEvent">Indicates the type of ad event.</param>
    /// <param name="eventMessage">A string containing additional information about the event.</param>
    private void adEvent( AdEvents adEvent, string eventMessage )
    {
        switch ( adEvent )
        {
            // Ad was refreshed.
            case AdEvents.Refreshed:
                this.adStatus = "Refreshed";
                break;

            // User clicked on the ad.
            case AdEvents.Clicked:
                this.adStatus = "Clicked";
                break;

            // An error occured.
            case AdEvents.Error:
                this.adStatus = "Error: " + eventMessage;
                break;
        }
    }

    private void OnGUI()
    {
       
    }

    void Update()
    {
    }
}
