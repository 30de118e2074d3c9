/*
 * Waits one frame, then finds the input field's caret child by name, gives its renderer the
 * default UI material with a white texture, and moves it to the configured position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("UI/Set InputField Texture")]
public class SetInputFieldTexture : MonoBehaviour
{
    public InputField inputField;
    public Vector3 position;

    private IEnumerator Start()
    {
        // Deferring a frame lets children created during the first frame exist before the lookup.
        yield return null;

        if (inputField == null)
        {
            inputField = GetComponent<InputField>();
        }

        if (inputField != null)
        {
            Transform caret = inputField.transform.Find(inputField.transform.name + " Input Caret");
            caret.GetComponent<CanvasRenderer>().SetMaterial(Graphic.defaultGraphicMaterial, Texture2D.whiteTexture);
            
            RectTransform inputFieldImage = caret.GetComponent<RectTransform>();
            // The position is local, relative to the caret's parent.
            inputFieldImage.localPosition = position;
        }
    }
}
