// Stand-in for the minimap asset's item script: an object's icon on the minimap.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    [HideInInspector]
    public GameObject Icon;

    public void CreateIcon()
    {
        Icon = new GameObject(name + " Icon");
    }

    /// <summary>
    /// Destroys the icon at once, or at the end of the frame.
    /// </summary>
    public void DestroyItem(bool immediate)
    {
        if (immediate)
        {
            DestroyImmediate(Icon);
        }
        else
        {
            Destroy(Icon);
        }
        Icon = null;
    }
}
