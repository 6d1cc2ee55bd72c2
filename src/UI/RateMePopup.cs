/*
 * Runs a custom star-rating popup. A press, drag or release on the stars panel picks a rating from
 * the pointer's horizontal position, and a nonzero rating reveals the rate button. The rate button
 * sends ratings of 4 or more to RateNow, then swaps the stars for a thanks text and an OK button.
 * OK closes the popup and tells the parent widget so it can go on.
 */
using Core;
using Core.UI;
using FenneRa;
using FenneRa.Rating;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RateMePopup : CustomRateMePopup
    {
        [Tooltip("Starts ui elements to show the selected rating.")]
        public RateMeStar[] stars;
        [Tooltip("The popup parent widget which initiates its appearance. Used to show the thanks for rating method.")]
        public RateMePopupParent parent;
        [Tooltip("The rate me text ui component to fill its value from the sdk rate me settings.")]
        public Text rateMeText;
        [Tooltip("Used to show/hide the rate button depending on is rating selected or not.")]
        public Button rateButton;
        [Tooltip("Used to show/hide the ok button after the user has rated the game.")]
        public Button okButton;
        [Tooltip("")]
        public Text thanksText;
        [Tooltip("")]
        public Image ratingPanel;
        
        private int currentRating;
        /// <summary>
        /// RectTransforms cached in Awake, in the same order as stars, for the hit tests in
        /// SelectStars.
        /// </summary>
        private RectTransform[] starsRects;
        /// <summary>
        /// Set by a pointer down, so drag and up events act only after a press on the panel.
        /// </summary>
        private bool selectingRating;

        void Awake()
        {
            starsRects = new RectTransform[stars.Length];

            for (int i = 0; i < starsRects.Length; i++)
            {
                starsRects[i] = stars[i].GetComponent<RectTransform>();
            }
        }

        void ResetStars()
        {
            System.Array.ForEach(stars, (s) => s.TurnOff());
        }

        /// <summary>
        /// Each opening resets the stars and shows only the rating panel and prompt. The rate
        /// button stays hidden until a star is chosen.
        /// </summary>
        void OnEnable()
        {
            ResetStars();
            rateButton.gameObject.SetActive(false);
            okButton.gameObject.SetActive(false);
            thanksText.gameObject.SetActive(false);
            ratingPanel.gameObject.SetActive(true);
            rateMeText.gameObject.SetActive(true);
        }

        public void OnRateButtonClick()
        {
            if (currentRating >= 4)
            {
                FenneRaInstance.main.rateMe.RateNow();
            }

            rateButton.gameObject.SetActive(false);
            ratingPanel.gameObject.SetActive(false);
            rateMeText.gameObject.SetActive(false);
            okButton.gameObject.SetActive(true);

            thanksText.gameObject.SetActive(true);
        }

        public void OnOkButtonClicked()
        {
            WidgetManager.main.CloseTopWidget();
            parent.OnRateMePopupClosed();
        }

        protected override void SetupPopup(string title, string message, string rateButtonText, string remindLaterButtonText, string dontAskButtonText)
        {
            this.rateMeText.text = message;
        }

        protected override RateMeResult popupResult
        {
            get
            {
                // Always reports NeverAskAgain to the base popup, whatever rating was chosen.
                return RateMeResult.NeverAskAgain;
            }
        }

        /// <summary>
        /// Left empty, so Escape does nothing while this popup is on top.
        /// </summary>
        public override void ProcessKeyEvents()
        {
        }

        public void OnStarsPanelPointerDown()
        {
            selectingRating = true;
            SelectStars(Input.mousePosition);
        }

        public void OnStarsPanelPointerDrag()
        {
            if (selectingRating)
            {
                SelectStars(Input.mousePosition);
            }
        }

        public void OnStarsPanelPointerUp()
        {
            if (selectingRating)
            {
                selectingRating = false;
                SelectStars(Input.mousePosition);
            }
        }

        void SelectStars(Vector2 mousePos)
        {
            // Walks from the last star down, turning off each star whose left edge lies right of
            // the pointer. It stops at the first star whose left edge is at or left of the
            // pointer. With five stars and the pointer on the third, stars 4 and 3 go off and the
            // loop stops at index 2. The rating becomes 3 and stars 0 to 2 turn on. With the
            // pointer left of every star, the index ends at -1 and the rating is 0.
            var starIndex = starsRects.Length - 1;

            for (; starIndex >= 0; starIndex--)
            {
                Vector2 localMousePos;
                // A null camera converts the point as for a screen-space overlay canvas.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(starsRects[starIndex], mousePos, null, out localMousePos);

                if (starsRects[starIndex].rect.x <= localMousePos.x)
                {
                    break;
                }

                this.stars[starIndex].TurnOff();
            }

            
            this.currentRating = starIndex + 1;
            this.rateButton.gameObject.SetActive(currentRating > 0);

            for (; starIndex >= 0; starIndex--)
            {
                this.stars[starIndex].TurnOn();
            }
        }
    }
}
