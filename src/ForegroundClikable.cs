/*
 * Turns a click on this object's collider into static events that other scripts subscribe to. A
 * click goes to the settings or more-games button when their hit tests claim the point. Otherwise
 * it becomes a field click at the world position, but only when the more-apps view, the default
 * interstitial and settings are all closed.
 */
using ChartboostSDK;
using UnityEngine;

public class ForegroundClikable : MonoBehaviour
    {
        public delegate void TargetedClickAction(Vector3 clickPosition);

        public static event TargetedClickAction OnFieldClick;

        public delegate void SimpleClickAction();

        public static event SimpleClickAction OnSettingsClick;

        public static event SimpleClickAction OnMoreGamesClick;

        public delegate bool HitAction(Vector3 clickPosition);

        public static event HitAction IsSettingsHitted;

        public static event HitAction IsMoreGamesHitted;

        public delegate bool ValueAction();

        public static event ValueAction IsMoreAppsOpened;

        public static event ValueAction IsSettingsOpened;

        public delegate bool ValueCBAction(CBLocation location);

        public static event ValueCBAction IsInterstitialOpened;
     
    void OnMouseDown()
    {
        var position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (IsSettingsHitted(position))
        {
            OnSettingsClick();
        }
        else if (IsMoreGamesHitted(position))
        {
            OnMoreGamesClick();
        }
        else if (!IsMoreAppsOpened() && !IsInterstitialOpened(CBLocation.Default) && !IsSettingsOpened())
        {
            OnFieldClick(position);
        }
    }

    /// <summary>
    /// Lets other code, such as the Escape key handler, open settings without a click.
    /// </summary>
    public static void OuterSettingsClick()
    {
        OnSettingsClick();
    }
}
