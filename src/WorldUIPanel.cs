/*
 * A panel type that adds nothing of its own to AbstractPanel.
 */
using Qarth;

namespace SydaTia.Game
{
    public class WorldUIPanel : AbstractPanel
    {
    }
}
