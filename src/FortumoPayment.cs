/*
 * Sells a consumable diamond pack through the mp payment library and passes each payment result to
 * the responsePayment delegate. Start copies the Android credentials into the fields that
 * BuyDiamond sends, and turns on logging and payment broadcasts. Update then polls every frame for
 * a broadcast message id. For each positive id it queries the response and forwards it together
 * with its credit amount as an integer.
 */
using UnityEngine;
using mp;

public class FortumoPayment : MonoBehaviour
{
    // TESTING SERVICE ID AND SECRET

    string androidServiceID1 = "YOUR_ANDROID_SERVICE_ID";
    string androidAppSecret1 = "YOUR_ANDROID_APP_SECRET";

    //TESTING WP SERVICE ID AND SECRET
    string wpServiceID1 = "YOUR_WP_SERVICE_ID";
    string wpAppSecret1 = "YOUR_WP_APP_SECRET";

    public string serviceProductName = "Diamonds";

    /// <summary>
    /// Hidden from the Inspector and overwritten in Start, so any value set here or before Start is
    /// replaced by the Android pair.
    /// </summary>
    [HideInInspector]
    public string diamondServiceID = "YOUR_ANDROID_SERVICE_ID";
    [HideInInspector]
    public string diamondInAppSecret = "YOUR_ANDROID_APP_SECRET";

    /// <summary>
    /// Subscribers receive the raw response and its credit amount; it must be assigned before a
    /// broadcast arrives, because PollBroadcastMessages invokes it directly.
    /// </summary>
    public delegate void Response(PaymentResponse resp,int val);
    public Response responsePayment;
    int diamond = 100;
    void Start()
    {
        diamondServiceID = androidServiceID1;
        diamondInAppSecret = androidAppSecret1;

        MpUtils.SetLoggingEnabled(true);

        // enable broadcast messages (we're asking the fortumo library to issue a broadcast with this particular name upon event)
        MpUtils.EnablePaymentBroadcast("com.quavilio.ghostacademy.permissions.PAYMENT_BROADCAST");
    }

    void Update()
    {
        PollBroadcastMessages();
    }

    /// <summary>
    /// Requests one consumable purchase with the credentials chosen in Start; the result arrives
    /// later through broadcast polling, not as a return value.
    /// </summary>
    public void BuyDiamond()
    {
        MpUtils.MakePayment(new PaymentRequest()
        {
            serviceId = diamondServiceID,
            appSecret = diamondInAppSecret,
            displayString = "Diamonds",
            consumable = true
        });
    }

    private void PollBroadcastMessages()
    {
        long messageId = MpUtils.PullBroadcastMessageId();

        // A value of zero or less counts as no pending message, so frames without a message do
        // nothing.
        if (messageId > 0)
        {
            MpUtils.QueryPaymentResponse(messageId, (PaymentResponse response) =>
            {
                responsePayment(response, response.creditAmountAsInt);
            });
        }
    }
}
