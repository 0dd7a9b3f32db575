/*
 * Declares a class that has no fields or methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.Creator
{
    public class Console
    {

    }
}
