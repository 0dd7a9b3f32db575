/*
 * Describes an area by its Unity Bounds and a separate base point.
 */
using UnityEngine;

namespace AlriLin.Actor.Editable
{
    public interface IArea
    {
        Bounds Bounds { get; }
        Vector3 BasePoint { get; }
    }
}
