/*
 * Toggles only the star's child image, leaving the star object in place for RateMePopup's position
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RateMeStar : MonoBehaviour
    {
        [Tooltip("The star image ui component to show over the star position.")]
        public Image starImage;

        public void TurnOn()
        {
            starImage.gameObject.SetActive(true);
        }

        public void TurnOff()
        {
            starImage.gameObject.SetActive(false);
        }
    }
}
