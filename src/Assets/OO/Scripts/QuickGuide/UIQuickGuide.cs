/*
 * Holds the quick guide's rect transform, animator and close button, assigned in the editor for
 * QuickGuideView.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Assets.OO.Scripts.QuickGuide
{
    public class UIQuickGuide : MonoBehaviour
    {
        [Header("Editor Ref.")]
        public RectTransform rectTransform;
        public Animator animator;
        public Button closeButton;
    }
}
