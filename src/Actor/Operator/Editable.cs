/*
 * Serializable settings for an actor: a render order clamped to 0 through 10 that can be pushed
 * onto every renderer under a GameObject, a set of edit permission flags with two preset methods,
 * and a prefab key and category pair fixed at construction.
 */
#region

using System;

#endregion

namespace AlriLin.Actor.Operator
{
    [Serializable]
    public class RenderOrder
    {
        public const int MinOrder = 0;
        public const int MaxOrder = 10;

        [UnityEngine.SerializeField] private int _orderInLayer;

        public int OrderInLayer
        {
            get => _orderInLayer;
            // Writes are clamped, so 15 becomes 10 and -3 becomes 0. A value stored straight into
            // the serialized field skips this clamp.
            set => _orderInLayer = UnityEngine.Mathf.Clamp(value, MinOrder, MaxOrder);
        }

        public void OrderInLayerAll(UnityEngine.GameObject target)
        {
            // Also picks up renderers on target itself. Every renderer found gets the same
            // sortingOrder.
            var renderers = target.GetComponentsInChildren<UnityEngine.Renderer>();
            if (renderers == null)
            {
                return;
            }

            foreach (var render in renderers)
            {
                render.sortingOrder = _orderInLayer;
            }
        }
    }

    [Serializable]
    public sealed class Editable
    {
        public float MaxScale { get; set; }

        public float MinScale { get; set; }

        public bool CanDelete { get; set; }

        public bool CanRotate { get; set; }

        public bool CanScale { get; set; }

        public bool CanMove { get; set; }

        public bool CanFrontSurface { get; set; }

        public bool CanBackSurface { get; set; }

        public void SetAllBasicOptionDenied()
        {
            // Turns off delete, rotate and scale, and leaves both surface flags on.
            CanDelete = false;
            CanRotate = false;
            CanScale = false;
            CanFrontSurface = true;
            CanBackSurface = true;
        }

        public void SetBasicOptionAllow()
        {
            CanDelete = true;
            CanRotate = true;
            CanScale = true;
            CanMove = true;
            CanFrontSurface = true;
            CanBackSurface = true;
        }
    }

    [Serializable]
    public sealed class CommonInformation : ICloneable
    {
        /// <summary>
        /// Holds "Default" only when the parameterless constructor is used. Neither property has a
        /// setter, so both stay fixed after construction.
        /// </summary>
        public string Category { get; } = "Default";

        public CommonInformation()
        {
        }

        public CommonInformation(string key, string category)
        {
            PrefabKey = key;
            Category = category;
        }

        public CommonInformation(CommonInformation commonInformation)
        {
            PrefabKey = commonInformation.PrefabKey;
            Category = commonInformation.Category;
        }

        public string PrefabKey { get; }
        /// <summary>
        /// Returns a new instance with the same key and category, the same result as the copy
        /// constructor.
        /// </summary>
        public object Clone()
        {
            return new CommonInformation(PrefabKey, Category);
        }
    }
}
