using System;

namespace BT2
{
    /// <summary>
    /// Root of a skill tree (the player's throw and pull) or of a fish action; runs like Node_Root.
    /// </summary>
    [Serializable]
    public class Node_SkillRoot : Node_Root
    {
    }
}
