/*
 * Drives a masked cutout effect. Setting Range writes the value to the material and blits the
 * source texture through it into the render texture. It then toggles the Mask so the masking picks
 * up the new image.
 */
using AlriLin.Utilities.Extends;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.Transition
{
    [RequireComponent(typeof(RawImage))]
    [RequireComponent(typeof(Mask))]
    public class TransitionerUi : MonoBehaviour, ITransitioner
    {
        /// <summary>
        /// The Inspector limits this to 0–1, but the Range setter passes any value through without
        /// clamping.
        /// </summary>
        [SerializeField] [Range(0, 1)] private float cutoutRange;
        [SerializeField] private Material mat;
        [SerializeField] private RenderTexture rt;
        [SerializeField] private Texture texture;

        public float Range
        {
            get { return cutoutRange; }
            set
            {
                cutoutRange = value;
                UpdateMaskCutout(cutoutRange);
            }
        }

        private void UpdateMaskCutout(float range)
        {
            mat.SetFloat("_Range", range);
            Graphics.Blit(texture, rt, mat);

            // Unityの仕様で、Maskの更新を明示的にする
            var mask = GetComponent<Mask>();
            mask.enabled = false;
            mask.enabled = true;
        }
    }
}
