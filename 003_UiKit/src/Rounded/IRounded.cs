/*
 * Contract with a single read-only Vector4 property named R.
 */
using UnityEngine;

namespace UiKit.Rounded
{
    public interface IRounded
    {
        Vector4 R { get; }
    }
}
