/// <summary>
/// Analytics events the game reports through NativeInterface.TrackEvent.
/// </summary>
public enum TrackEventID
{
    InAppPurchase_Click,
    InAppPurchase_completed
}
