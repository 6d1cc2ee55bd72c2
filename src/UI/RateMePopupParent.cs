/*
 * Base for widgets that can show the rate-me popup. ShowRateMePopup asks the rating service,
 * forcing the request when force is true. The popup calls OnRateMePopupClosed back when the user
 * finishes.
 */
using Core.UI;
using FenneRa;
using UnityEngine;

namespace UI
{
    public abstract class RateMePopupParent : Widget
    {
        [Tooltip("The reference to the rate me popup which should be show by this game object.")]
        public RateMePopup rateMePopup;

        public bool ShowRateMePopup(bool force)
        {
            if (force)
            {
                return FenneRaInstance.main.rateMe.AskForReviewNow(rateMePopup);
            }
            else
            {
                return FenneRaInstance.main.rateMe.AskForReview(rateMePopup);
            }
        }

        public virtual void OnRateMePopupClosed() { }
    }
}
