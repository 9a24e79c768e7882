/*
 * Declares no members; it is a bare component type for a UI object.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class UpgradeFloatPanel : MonoBehaviour
    {
    }
}
