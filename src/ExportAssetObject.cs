/*
 * Holds an export path and two inspector-assigned arrays of asset references named normal and
 * data.
 */
using UnityEngine;

[System.Serializable]
public class ExportAssetObject : MonoBehaviour
{
    // ==================================================
    public string export_path;
    [SerializeField]
    public Object[] normal;
    [SerializeField]
    public Object[] data;
    // ==================================================
}
