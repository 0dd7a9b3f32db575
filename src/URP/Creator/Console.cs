using System;
using AlriLin.Utilities.DynamicText;
using UnityEngine;
using UnityEngine.UI;

namespace AlriLin.URP.Creator
{
    public class Console
    {

    }
}
