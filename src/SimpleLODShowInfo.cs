/*
 * Each GUI pass, draws "LOD" and the switcher's current level in black text above this object,
 * raised by offsetY.
 */
using UnityEngine;

/// <summary>
/// Simple LOD show info.
/// </summary>
public class SimpleLODShowInfo : MonoBehaviour
{
	public LODSwitcher lodSwitcher;
    public float offsetY = 2.0f;

    void OnGUI()
    {
        if (lodSwitcher != null)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0, offsetY, 0));
            if (screenPos.z > 0)
            {
                GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
                labelStyle.normal.textColor = Color.black;
                labelStyle.alignment = TextAnchor.LowerCenter;
                // GUI y runs down from the top, so screen y is flipped; the 100-wide box is
                // centred on the point.
                GUI.Label(new Rect(screenPos.x - 50.0f, Screen.height - screenPos.y - 20.0f, 100.0f, 20.0f), "LOD "+lodSwitcher.GetLODLevel(), labelStyle);
            }
        }
    }
}
