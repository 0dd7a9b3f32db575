/*
 * Sample command target that writes its Count to the Unity console.
 */
using UnityEngine;

namespace AlriLin.Procedure.Command
{
    public class Receiver
    {
        public int Count { get; set; }
        public void Display()
        {
            Debug.Log($"Action!\t{Count}");
        }
    }
}
