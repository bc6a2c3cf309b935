using UnityEngine;

namespace ElleLia.Core.Detection.Data
{
    /// <summary>
    /// Something the detection scene manager finds by range.
    /// </summary>
    public interface IDetectable
    {
        Transform DetectableTransform { get; }
    }
}
