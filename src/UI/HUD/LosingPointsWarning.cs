/*
 * Shows or hides its own game object when the user ship starts or stops losing points.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace UI.HUD
{
    public class LosingPointsWarning : BaseGameEntity
    {
        /// <summary>
        /// Subscribing in Awake rather than OnEnable keeps the listeners alive while the object is
        /// inactive, which lets the warning show itself again.
        /// </summary>
        void Awake()
        {
            this.ListenTo(Game.GameEvent.USER_SHIP_LOSING_POINTS, OnUserShipLosingPoints);
            this.ListenTo(Game.GameEvent.USER_SHIP_STOP_LOSING_POINTS, OnUserShipStopLosingPoints);
        }

        void OnDestroy()
        {
            this.Ignore(Game.GameEvent.USER_SHIP_LOSING_POINTS, OnUserShipLosingPoints);
            this.Ignore(Game.GameEvent.USER_SHIP_STOP_LOSING_POINTS, OnUserShipStopLosingPoints);
        }
        
        void OnUserShipLosingPoints()
        {
            gameObject.SetActive(true);
        }

        void OnUserShipStopLosingPoints()
        {
            gameObject.SetActive(false);
        }
    }
}
