/*
 * Gives a UI element a pressed look in one of three ways chosen by activeStyle: toggling a normal
 * and a pressed GameObject, swapping mainImage's sprite, or tinting mainImage with pressedColor.
 * Enable turns the look on, or, when mouseOver is set, the pointer entering does. Disable turns it
 * off, as does the pointer leaving in hover mode or the pointer going up outside hover mode. The
 * state saved when the look is applied, prevColor and isPrevObjectEnabled, is what the reverting
 * call restores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("UI/Button Activate")]
public class ButtonActivate : MonoBehaviour, IPointerEnterHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// Active_Color and Active_Max have no case of their own in any switch, so both fall to the
    /// default branch and tint mainImage.
    /// </summary>
    public enum ActiveStyle
    {
        Active_Object,
        Active_Image,
        Active_Color,
        Active_Max,
    };


    [Header("Object")]
    [SerializeField]
    GameObject normalObject;
    [SerializeField]
    GameObject pressedObject;

    [Header("Image")]
    [SerializeField]
    Image mainImage;
    [SerializeField]
    Sprite normalSprite;
    [SerializeField]
    Sprite pressedSprite;

    [Header("Color")]
    [SerializeField]
    Color pressedColor;
    /// <summary>
    /// The color to put back when the tint is removed. It is captured from mainImage just before
    /// pressedColor is applied, and recaptured by CheckColor if the color changes while hovered.
    /// </summary>
    Color prevColor;
    
    [SerializeField]
    ActiveStyle activeStyle;

    /// <summary>
    /// Chooses hover mode. When true, pointer enter and exit drive the pressed look and OnPointerUp
    /// does nothing. When false, enter and exit return at once and OnPointerUp reverts a look set
    /// by Enable.
    /// </summary>
    public bool mouseOver;
    /// <summary>
    /// When true, SetNativeSize follows each sprite swap so the image takes the new sprite's pixel
    /// size.
    /// </summary>
    public bool imageReSize;
    /// <summary>
    /// Only decides whether normalObject is hidden when the pressed look is applied; reverting
    /// always reactivates normalObject.
    /// </summary>
    public bool changeObject;

    bool isEnabled;
    /// <summary>
    /// Set on pointer enter in hover mode and cleared on exit; CheckColor keeps looping only while
    /// it is true.
    /// </summary>
    bool isMouseOver;
    /// <summary>
    /// Whether pressedObject should stay active once the hover or press ends; OnPointerExit and
    /// OnPointerUp apply it and then clear it.
    /// </summary>
    bool isPrevObjectEnabled;
    bool isSetEnabled;



    /// <summary>
    /// Runs each frame while hovered. If mainImage's color has moved away from pressedColor, it
    /// takes that color as the one to restore and reapplies the tint. It stops on the first frame
    /// after isMouseOver is cleared.
    /// </summary>
    IEnumerator CheckColor()
    {
        while (isMouseOver)
        {
            if (mainImage.color != pressedColor)
            {
                prevColor = mainImage.color;
                mainImage.color = pressedColor;
            }

            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Restores the normal look however it was applied. In object style it always reactivates
    /// normalObject and hides pressedObject, even when changeObject is false.
    /// </summary>
    public void Disable()
    {
        isEnabled = false;

        switch (activeStyle)
        {
            case ActiveStyle.Active_Object:
                {
                    if (normalObject != null)
                    {
                        normalObject.SetActive(true);
                    }

                    if (pressedObject != null)
                    {
                        pressedObject.SetActive(false);
                    }

                    break;
                }
            case ActiveStyle.Active_Image:
                {
                    if (mainImage != null)
                    {
                        mainImage.sprite = normalSprite;

                        if (imageReSize)
                        {
                            mainImage.SetNativeSize();
                        }
                    }

                    break;
                }
            default:
                {
                    if (mainImage != null)
                    {
                        mainImage.color = prevColor;
                    }

                    break;
                }
        }
    }

    public void Enable()
    {
        // Already on, for example from OnPointerEnter, so the look is kept. In object style,
        // isPrevObjectEnabled is forced true so the later OnPointerExit leaves pressedObject
        // active instead of hiding it.
        if (isEnabled)
        {
            isSetEnabled = true;

            if (activeStyle == ActiveStyle.Active_Object)
            {
                isPrevObjectEnabled = true;
            }

            return;
        }

        isEnabled = true;
        isSetEnabled = true;

        switch (activeStyle)
        {
            case ActiveStyle.Active_Object:
                {
                    if (changeObject && normalObject != null)
                    {
                        normalObject.SetActive(false);
                    }

                    if (pressedObject != null)
                    {
                        pressedObject.SetActive(true);
                    }

                    // Because this is true, a later OnPointerUp or OnPointerExit reactivates
                    // normalObject but leaves pressedObject active; only Disable hides it.
                    isPrevObjectEnabled = true;

                    break;
                }
            case ActiveStyle.Active_Image:
                {
                    if (mainImage != null)
                    {
                        mainImage.sprite = pressedSprite;

                        if (imageReSize)
                        {
                            mainImage.SetNativeSize();
                        }
                    }

                    break;
                }
            default:
                {
                    if (mainImage != null)
                    {
                        prevColor = mainImage.color;
                        mainImage.color = pressedColor;
                    }

                    break;
                }
        }
    }

    public bool IsActive()
    {
        return isEnabled;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!mouseOver)
        {
            return;
        }

        isMouseOver = true;

        switch (activeStyle)
        {
            case ActiveStyle.Active_Object:
                {
                    isEnabled = true;

                    // Remembers whether pressedObject was already on before the hover, for example
                    // after Enable. If pressedObject is active on entry this is true, and
                    // OnPointerExit keeps it active rather than hiding it.
                    isPrevObjectEnabled = pressedObject != null && pressedObject.activeSelf;

                    if (changeObject && normalObject != null)
                    {
                        normalObject.SetActive(false);
                    }

                    if (pressedObject != null)
                    {
                        pressedObject.SetActive(true);
                    }

                    break;
                }
            case ActiveStyle.Active_Image:
                {
                    isEnabled = true;

                    if (mainImage != null)
                    {
                        mainImage.sprite = pressedSprite;

                        if (imageReSize)
                        {
                            mainImage.SetNativeSize();
                        }
                    }

                    break;
                }
            default:
                {
                    isEnabled = true;

                    if (mainImage != null)
                    {
                        prevColor = mainImage.color;
                        mainImage.color = pressedColor;
                        // Keeps the tint in place every frame until the pointer leaves, even if
                        // the color is changed in the meantime.
                        StartCoroutine(CheckColor());
                    }

                    break;
                }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Only acts in hover mode while the look is on. Clearing isMouseOver here ends a running
        // CheckColor on its next frame.
        if (!mouseOver || !isEnabled)
        {
            return;
        }

        isMouseOver = false;

        switch (activeStyle)
        {
            case ActiveStyle.Active_Object:
                {
                    isEnabled = false;
                    isSetEnabled = false;

                    if (normalObject != null)
                    {
                        normalObject.SetActive(true);
                    }

                    if (pressedObject != null)
                    {
                        pressedObject.SetActive(isPrevObjectEnabled);
                    }

                    isPrevObjectEnabled = false;

                    break;
                }
            case ActiveStyle.Active_Image:
                {
                    isEnabled = false;
                    isSetEnabled = false;

                    if (mainImage != null)
                    {
                        mainImage.sprite = normalSprite;

                        if (imageReSize)
                        {
                            mainImage.SetNativeSize();
                        }
                    }

                    break;
                }
            default:
                {
                    isEnabled = false;

                    if (mainImage != null)
                    {
                        mainImage.color = prevColor;
                    }

                    break;
                }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only acts outside hover mode while the look is on, so releasing the pointer after Enable
        // reverts the look; in hover mode, OnPointerExit does the reverting.
        if (mouseOver || !isEnabled)
        {
            return;
        }

        switch (activeStyle)
        {
            case ActiveStyle.Active_Object:
                {
                    isEnabled = false;
                    isSetEnabled = false;

                    if (normalObject != null)
                    {
                        normalObject.SetActive(true);
                    }

                    if (pressedObject != null)
                    {
                        pressedObject.SetActive(isPrevObjectEnabled);
                    }

                    isPrevObjectEnabled = false;

                    break;
                }
            case ActiveStyle.Active_Image:
                {
                    isEnabled = false;
                    isSetEnabled = false;

                    if (mainImage != null)
                    {
                        mainImage.sprite = normalSprite;

                        if (imageReSize)
                        {                           
                            mainImage.SetNativeSize();
                        }
                    }

                    break;
                }
            default:
                {
                    if (mainImage != null)
                    {
                        mainImage.color = prevColor;
                    }

                    break;
                }
        }
    }
}
