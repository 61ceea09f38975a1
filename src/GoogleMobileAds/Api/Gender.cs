/*
 * Defines gender values with fixed integer codes, zero meaning unknown.
 */
namespace GoogleMobileAds.Api
{
  public enum Gender
  {
    Unknown = 0,
    Male = 1,
    Female = 2
  }
}
