/*
 * Holds editor-assigned references to the collection book's rect transform, animator, close button
 * and pet icon grid for CollectBookView.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.OO.Scripts.CollectBook
{
    public class UICollectBook : MonoBehaviour
    {
        #region Editor Ref.
        [Header("Editor Ref.")]
        public RectTransform rectTransform;

        public Animator animator;

        public Button closeButton;

        public GridLayoutGroup petIconGrid;
        #endregion
    }
}
