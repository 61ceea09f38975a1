namespace GoogleMobileAds.Api
{
  // AdPosition represents the gravity used to position an AdView. AdPosition
  // corresponds to the values defined in android.view.Gravity, however only
  // the values listed below can be used.
  public enum AdPosition
  {
    /// <summary>
    /// Values map to platform gravity codes.
    /// </summary>
    Top = 0,
    Bottom = 1
  }
}
