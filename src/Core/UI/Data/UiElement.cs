using System;
using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    /// <summary>A UI element whose parts are found by name.</summary>
    public class UiElement : MonoBehaviour
    {
        public T GetReference<T>(string p_name)
        {
            return Array.Find(GetComponentsInChildren<Transform>(true), x => x.name == p_name).GetComponent<T>();
        }
    }
}
